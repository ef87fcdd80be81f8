/*
 * Runs the main menu. Every frame it casts a ray from the mouse and shrinks a pressed button to
 * 0.9 scale. On release it runs that button's action only if the same button is still shrunk. Most
 * actions call close_all and then clear a few *_close flags. The end of Update then slides each
 * panel toward its hidden offset or toward local 0 according to its flag, so these flags hold the
 * menu's layout state. Paid actions compare player_ui balances against prices and open the IAP
 * panel when the balance is short, while logout, help, mission and hosting hand control to
 * network_manager, mask_effect or the loading scene.
 */
using UnityEngine;
using System.Collections;

public class mainbar_ui: MonoBehaviour {
    public GameObject mainbar_all;
    public GameObject battlefield_all;
    public GameObject gametype_all;
    public GameObject airfield_all;
    public GameObject community_all;
    public GameObject back_all;
	public GameObject select_all;
	public GameObject state_all;
	public GameObject upgrade_all;
	public GameObject player_all;
	public GameObject button_choice_all;
	public GameObject iap_all;
    public GameObject iap_jinbi_all;
    public GameObject iap_zuanshi_all;
	public GameObject upgrade_point_all;
    public GameObject server_all;
    public GameObject button_battlefield;
    public GameObject button_airfield;
    public GameObject button_community;
    public GameObject button_logout;
    public GameObject button_mission;
    public GameObject button_onevone;
    public GameObject button_deathmatch;
    public GameObject button_teamfight;
    public GameObject button_joinafight;
    public GameObject button_hostafight;
    public GameObject button_aircraft;
    public GameObject button_help;
    public GameObject button_collection;
    public GameObject button_gossip;
    public GameObject button_question;
    public GameObject button_bugreport;
    public GameObject button_back;
	public GameObject button_buy;
	public GameObject button_preves;
	public GameObject button_next;
	public GameObject button_upgrade;
    public GameObject button_iap_jinbi;
    public GameObject button_iap_zuanshi;
    public GameObject button_1in1;
    public GameObject button_1in3;
    public GameObject button_1in5;
    public GameObject button_friends;
    public GameObject friends_mark;
    public GameObject mask;
    public GameObject connecting;
    /// <summary>
    /// Each *_close flag set to true sends its panel toward its hidden offset in Update, and false
    /// sends it toward local 0. close_all sets all of them except player_close, which callers set
    /// themselves.
    /// </summary>
    public bool mainbar_close;
    public bool battlefield_close;
    public bool gametype_close;
    public bool airfield_close;
    public bool community_close;
    public bool back_close;
	public bool select_close;
	public bool state_close;
	public bool upgrade_close;
	public bool player_close;
	public bool choice_close;
	public bool iap_close;
    public bool point_close;
    public bool server_close;
	public airfield_ui airfield_ui;
	public airfield_plane_manager airfield_plane_manager;
    public upgrade_ui upgrade_ui;
	public player_ui player_ui;
    public server_ui server_ui;
    public network_manager network_manager;
    public mask_effect mask_effect;
	public AudioClip button_sound;
	public AudioClip error_sound;
	public AudioClip change_sound;
    /// <summary>
    /// These are static, so every instance shares them and they keep their values across scene
    /// loads. The reopen check at the end of Update needs both player_ready and plane_ready to be
    /// true.
    /// </summary>
    public static bool player_ready;
    public static bool plane_ready;
    /// <summary>
    /// Holds the last plane id sent through update_user_data when leaving the upgrade view.
    /// Comparing against it skips a repeat send when the plane has not changed.
    /// </summary>
    public static int cache_plane_id;
    /// <summary>
    /// Holds the user_jinbi price for joining or hosting, recomputed every frame from
    /// player_ui.user_exp.
    /// </summary>
    public int multi_coin;
    public TextMesh multi_coin_text01;
    public TextMesh multi_coin_text02;
	
	/// <summary>
	/// Unity runs an IEnumerator Start as a coroutine. It hides every panel, including the player
	/// panel, shows the connecting indicator and, one second later, asks mask_effect to brighten.
	/// The main bar opens only later, through the ready check at the end of Update.
	/// </summary>
	public IEnumerator Start () {
        player_close = true;
        close_all();
        mask.SetActive(false);
        connecting.SetActive(true);
        yield return new WaitForSeconds(1);
        mask_effect.bright();
	}

    public void Update () {
        // Scales a base of 80 by (exp + 100.1) / 100.1 and truncates toward zero. For example, exp
        // 0 gives exactly 80, and exp 50 gives 80 × 150.1 / 100.1 ≈ 119.96, which is stored as
        // 119.
        multi_coin = (int)(80 * (player_ui.user_exp + 100.1f) / 100.1f);
        multi_coin_text01.text = multi_coin.ToString();
        multi_coin_text02.text = multi_coin_text01.text;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
	    RaycastHit hit = new RaycastHit();	
	    // The ray only reaches 100 units. If it hits nothing, neither the press nor the release
	    // handlers run, but reset_button below still restores all scales on release.
	    if (Physics.Raycast (ray,out hit,100)){
			// The press phase only marks the pressed button by setting its scale to 0.9. The
			// release phase reads that scale back as proof that the press began on the same
			// button.
			if(Input.GetMouseButtonDown(0)){
	            if(hit.collider.gameObject == button_battlefield)
	            	hit.transform.localScale = new Vector3(0.9f,0.9f,0.9f);
	 
	            if(hit.collider.gameObject == button_airfield)
	            	hit.transform.localScale = new Vector3(0.9f,0.9f,0.9f);
	 
				if(hit.collider.gameObject == button_community)
					hit.transform.localScale = new Vector3(0.9f,0.9f,0.9f);
	 
				if(hit.collider.gameObject == button_logout)
					hit.transform.localScale = new Vector3(0.9f,0.9f,0.9f);

                if(hit.collider.gameObject == button_mission)
                    hit.transform.localScale = new Vector3(0.9f,0.9f,0.9f);

                if(hit.collider.gameObject == button_onevone)
                    hit.transform.localScale = new Vector3(0.9f,0.9f,0.9f);

                if(hit.collider.gameObject == button_deathmatch)
                    hit.transform.localScale = new Vector3(0.9f,0.9f,0.9f);

                if(hit.collider.gameObject == button_teamfight)
                    hit.transform.localScale = new Vector3(0.9f,0.9f,0.9f);

                if(hit.collider.gameObject == button_joinafight)
                    hit.transform.localScale = new Vector3(0.9f,0.9f,0.9f);

                if(hit.collider.gameObject == button_hostafight)
                    hit.transform.localScale = new Vector3(0.9f,0.9f,0.9f);

                if(hit.collider.gameObject == button_aircraft)
                    hit.transform.localScale = new Vector3(0.9f,0.9f,0.9f);

                if(hit.collider.gameObject == button_help)
                    hit.transform.localScale = new Vector3(0.9f,0.9f,0.9f);

                if(hit.collider.gameObject == button_collection)
                    hit.transform.localScale = new Vector3(0.9f,0.9f,0.9f);

                if(hit.collider.gameObject == button_gossip)
                    hit.transform.localScale = new Vector3(0.9f,0.9f,0.9f);

                if(hit.collider.gameObject == button_question)
                    hit.transform.localScale = new Vector3(0.9f,0.9f,0.9f);

                if(hit.collider.gameObject == button_bugreport)
                    hit.transform.localScale = new Vector3(0.9f,0.9f,0.9f);

                if(hit.collider.gameObject == button_back)
                    hit.transform.localScale = new Vector3(0.9f,0.9f,0.9f);

                if(hit.collider.gameObject == button_buy)
		            hit.transform.localScale = new Vector3(0.9f,0.9f,0.9f);

				if(hit.collider.gameObject == button_preves)
					hit.transform.localScale = new Vector3(0.9f,0.9f,0.9f);

				if(hit.collider.gameObject == button_next)
					hit.transform.localScale = new Vector3(0.9f,0.9f,0.9f);

                if(hit.collider.gameObject == button_upgrade)
                    hit.transform.localScale = new Vector3(0.9f,0.9f,0.9f);

                if(hit.collider.gameObject == button_iap_jinbi)
                    hit.transform.localScale = new Vector3(0.9f,0.9f,0.9f);

                if(hit.collider.gameObject == button_iap_zuanshi)
                    hit.transform.localScale = new Vector3(0.9f,0.9f,0.9f);

                if(hit.collider.gameObject == button_1in1)
                    hit.transform.localScale = new Vector3(0.9f,0.9f,0.9f);

                if(hit.collider.gameObject == button_1in3)
                    hit.transform.localScale = new Vector3(0.9f,0.9f,0.9f);

                if(hit.collider.gameObject == button_1in5)
                    hit.transform.localScale = new Vector3(0.9f,0.9f,0.9f);

                if(hit.collider.gameObject == button_friends)
                    hit.transform.localScale = new Vector3(0.9f,0.9f,0.9f);

                // The sound plays on every press that hits any collider in range, whether or not
                // that collider is one of the listed buttons.
                AudioSource.PlayClipAtPoint(button_sound, this.transform.position);
	    	}
	    	// In the release phase, each handler requires the hit object to be its button and that
	    	// button's x scale to equal 0.9, the value set on press. Releasing over a different
	    	// button, or over one that was never pressed, therefore does nothing. The exact float
	    	// comparison matches because the same literal was stored.
	    	if(Input.GetMouseButtonUp(0)){
	            // Opens the gametype panel and the back button. It also refreshes the airfield
	            // data and shows the plane for the current cur_plane_id.
	            if(hit.collider.gameObject == button_battlefield) if(hit.transform.localScale.x == 0.9f){
	            	close_all();
	            	gametype_close = false;
	            	back_close = false;
					airfield_ui.refresh_data();
	            	airfield_plane_manager.change_plane(airfield_ui.cur_plane_id);
				}

                // Opens the select, state, upgrade and back panels, the same set as enter_upgrade,
                // except that player_close is left as it was.
                if(hit.collider.gameObject == button_airfield) if(hit.transform.localScale.x == 0.9f){
                	close_all();
					airfield_ui.refresh_data();
					select_close = false;
					back_close = false;
					state_close = false;
					upgrade_close = false;
	            	airfield_plane_manager.change_plane(airfield_ui.cur_plane_id);
	            }
	 
				if(hit.collider.gameObject == button_community) if(hit.transform.localScale.x == 0.9f){
	            	close_all();
					community_close = false;
					back_close = false;
	            }
	 
				// Clears the stored name, password and last login in user_data, destroys the
				// network manager and darkens the mask before closing the panels. The logout
				// coroutine switches scene two seconds later.
				if(hit.collider.gameObject == button_logout) if(hit.transform.localScale.x == 0.9f){
                    user_data.user_name = null;
                    user_data.user_pw = null;
                    user_data.user_last_login = null;
                    network_manager.destroy_self();
                    mask_effect.dark();
	            	close_all();
                    StartCoroutine(logout());
	            }

                // back_close is cleared and then set again, so the back button ends up hidden
                // along with every panel. Setting player_ready to false stops the ready check at
                // the end of Update from reopening the main bar until the flag is true again.
                if(hit.collider.gameObject == button_mission) if(hit.transform.localScale.x == 0.9f){
                    close_all();
                    mask_effect.dark();
                    back_close = false;
                    user_data.game_type = "mission";
                    player_ready = false;
                    player_close = true;
                    back_close = true;
                    // Random.Range with int arguments excludes the maximum, so back_id ends up
                    // between 0 and 6.
                    user_data.back_id = Random.Range(0,7);
                    airfield_plane_manager.plane_go();
                    // The coroutine is started on network_manager, so it runs for as long as that
                    // object runs coroutines rather than this one.
                    network_manager.StartCoroutine(network_manager.go_mission());
                }

                // The three mode buttons differ only in the game_type string they store. Each one
                // opens the battlefield panel with the back button.
                if(hit.collider.gameObject == button_onevone) if(hit.transform.localScale.x == 0.9f){
                    close_all();
                    battlefield_close = false;
                    back_close = false;
                    user_data.game_type = "onevone";
                }

                if(hit.collider.gameObject == button_deathmatch) if(hit.transform.localScale.x == 0.9f){
                    close_all();
                    battlefield_close = false;
                    back_close = false;
                    user_data.game_type = "deathmatch";
                }

                if(hit.collider.gameObject == button_teamfight) if(hit.transform.localScale.x == 0.9f){
                    close_all();
                    battlefield_close = false;
                    back_close = false;
                    user_data.game_type = "teamfight";
                }

                if(hit.collider.gameObject == button_joinafight) if(hit.transform.localScale.x == 0.9f){
                    // Joining needs user_jinbi of at least multi_coin. With exp 0, a balance of 79
                    // fails and 80 passes. On failure an error sound plays and the IAP panel opens
                    // on its jinbi page, with the player panel hidden.
                    if(player_ui.user_jinbi >= multi_coin){
                        close_all();
                        server_close = false;
                        back_close = false;
                        server_ui.StartCoroutine(server_ui.refresh_server());
                    }else{
                        AudioSource.PlayClipAtPoint(error_sound, this.transform.position);
                        close_all();
                        back_close = false;
                        player_close = true;
                        iap_close = false;
                        iap_jinbi_all.SetActive(true);
                        iap_zuanshi_all.SetActive(false);
                    }
                }

                // Uses the same balance rule as joining. On success it hides every panel, darkens
                // the mask, sends the plane off and starts host_game on network_manager. Setting
                // player_ready to false keeps the main bar closed until the flag is set again.
                if(hit.collider.gameObject == button_hostafight) if(hit.transform.localScale.x == 0.9f){
                    if(player_ui.user_jinbi >= multi_coin){
                        player_ready = false;
                        close_all();
                        mask_effect.dark();
                        player_close = true;
                        user_data.back_id = Random.Range(0,7);
                        airfield_plane_manager.plane_go();
                        network_manager.StartCoroutine(network_manager.host_game());
                    }else{
                        AudioSource.PlayClipAtPoint(error_sound, this.transform.position);
                        close_all();
                        back_close = false;
                        player_close = true;
                        iap_close = false;
                        iap_jinbi_all.SetActive(true);
                        iap_zuanshi_all.SetActive(false);
                    }
                }
 
				// Hides everything and darkens the mask, then go_help changes scene two seconds
				// later.
				if(hit.collider.gameObject == button_help) if(hit.transform.localScale.x == 0.9f){
                    close_all();
                    player_ready = false;
                    player_close = true;
                    mask_effect.dark();
                    StartCoroutine(go_help());
				}

	            // Back chooses one target by testing open panels in a fixed order: battlefield,
	            // then gametype or community, then upgrade, then choice, then IAP, then server.
	            // When several flags are false at once, the earliest match in this chain wins.
	            if(hit.collider.gameObject == button_back) if(hit.transform.localScale.x == 0.9f){
                    if(battlefield_close == false){
                        close_all();
                        gametype_close = false;
                        back_close = false;
                    }else if(gametype_close == false || community_close == false){
                        close_all();
                        mainbar_close = false;
                        airfield_plane_manager.select_plane = false;
                        airfield_plane_manager.timeleft = 15;
                    }else if(upgrade_close == false){
                        // Leaving the upgrade view while showing a plane id that is not in
                        // user_all_plane_str falls back to the last entry of that array. For
                        // example, with owned entries "0" and "3" and id 5 showing, the view
                        // switches to plane 3. This relies on the array holding at least one
                        // entry, because index Length - 1 is read directly.
                        if(!((IList)player_ui.user_all_plane_str).Contains(airfield_ui.cur_plane_id.ToString())){
                            airfield_ui.cur_plane_id = int.Parse(player_ui.user_all_plane_str[player_ui.user_all_plane_str.Length - 1]);
                            airfield_plane_manager.change_plane(airfield_ui.cur_plane_id);
                        }
                        // update_user_data runs only when the shown plane differs from the cached
                        // id, and the cache is updated at the same time. Leaving twice on the same
                        // plane therefore sends it only once.
                        if(airfield_ui.cur_plane_id != cache_plane_id){
                            airfield_ui.StartCoroutine(airfield_ui.update_user_data());
                            cache_plane_id = airfield_ui.cur_plane_id;
                        }
                        close_all();
                        mainbar_close = false;
                        airfield_plane_manager.select_plane = false;
                        airfield_plane_manager.timeleft = 15;
                        print("click back");
                    }else if(choice_close == false) enter_upgrade();
                    else if(iap_close == false) enter_upgrade();
                    else if(server_close == false){
                        close_all();
                        battlefield_close = false;
                        back_close = false;
                    }
	            }

	            if(hit.collider.gameObject == button_buy) if(hit.transform.localScale.x == 0.9f){
                    // Field 15 of the current plane's comma-separated www_data record selects the
                    // balance. A value of "0" checks user_jinbi, and any other value checks
                    // user_zuanshi. The first else belongs to the inner jinbi test and the second
                    // to this field test. The price is parsed from the displayed plane_price_text,
                    // so int.Parse throws if that text is not a whole number.
                    if(airfield_ui.www_data[airfield_ui.cur_plane_id].Split(',')[15] == "0")
                    if(player_ui.user_jinbi >= int.Parse(airfield_ui.plane_price_text.text)){
                        airfield_ui.StartCoroutine(airfield_ui.unlock_plane());
                        close_all();
					}else{
                        AudioSource.PlayClipAtPoint(error_sound, this.transform.position);
                        print("no jinbi js");
                        close_all();
                        back_close = false;
                        player_close = true;
                        iap_close = false;
                        iap_jinbi_all.SetActive(true);
                        iap_zuanshi_all.SetActive(false);
                    }else
                    if(player_ui.user_zuanshi >= int.Parse(airfield_ui.plane_price_text.text)){
                        airfield_ui.StartCoroutine(airfield_ui.unlock_plane());
                        close_all();
                    }else {
                        AudioSource.PlayClipAtPoint(error_sound, this.transform.position);
                        print("no zuanshi js");
                        close_all();
                        back_close = false;
                        player_close = true;
                        iap_close = false;
                        iap_jinbi_all.SetActive(false);
                        iap_zuanshi_all.SetActive(true);
                    }
	            }

				// Steps back through ids 0 to 27 and wraps, so from 0 it goes to 27. It then
				// refreshes the data and the shown plane for the new id.
				if(hit.collider.gameObject == button_preves) if(hit.transform.localScale.x == 0.9f){
					if(airfield_ui.cur_plane_id > 0)
						airfield_ui.cur_plane_id = airfield_ui.cur_plane_id - 1;
					else airfield_ui.cur_plane_id = 27;
					airfield_ui.refresh_data();
					airfield_plane_manager.change_plane(airfield_ui.cur_plane_id);
				}
 
	            // Steps forward and wraps, so from 27 it goes to 0. Together with the previous
	            // button, this cycles through 28 ids.
	            if(hit.collider.gameObject == button_next) if(hit.transform.localScale.x == 0.9f){
					if(airfield_ui.cur_plane_id < 27)
						airfield_ui.cur_plane_id = airfield_ui.cur_plane_id + 1;
					else airfield_ui.cur_plane_id = 0;
					airfield_ui.refresh_data();
					airfield_plane_manager.change_plane(airfield_ui.cur_plane_id);
	            }

                if(hit.collider.gameObject == button_upgrade) if(hit.transform.localScale.x == 0.9f){
                    // Each plane has its own point count, read from user_upgrade_point_str at
                    // cur_plane_id and parsed as an int. At zero or below, only the error sound
                    // plays and the panels stay as they are.
                    if(int.Parse(player_ui.user_upgrade_point_str[airfield_ui.cur_plane_id]) > 0){
                        close_all();
                        choice_close = false;
                        back_close = false;
                        upgrade_ui.update_upgrade_price();
                    }else AudioSource.PlayClipAtPoint(error_sound, this.transform.position);
                }

                if(hit.collider.gameObject == button_iap_jinbi) if(hit.transform.localScale.x == 0.9f){
                    close_all();
                    back_close = false;
                    player_close = true;
                    iap_close = false;
                    iap_jinbi_all.SetActive(true);
                    iap_zuanshi_all.SetActive(false);
                }

                if(hit.collider.gameObject == button_iap_zuanshi) if(hit.transform.localScale.x == 0.9f){
                    close_all();
                    back_close = false;
                    player_close = true;
                    iap_close = false;
                    iap_jinbi_all.SetActive(false);
                    iap_zuanshi_all.SetActive(true);
                }

                // The 1in1 choice is priced in user_jinbi against choice1in1_text, while 1in3 and
                // 1in5 are priced in user_zuanshi. The value passed to choose_choice is 1, 3 or 5
                // to match. A shortfall opens the matching IAP page.
                if(hit.collider.gameObject == button_1in1) if(hit.transform.localScale.x == 0.9f){
                    if(player_ui.user_jinbi >= int.Parse(upgrade_ui.choice1in1_text.text)){
                        close_all();
                        upgrade_ui.StartCoroutine(upgrade_ui.choose_choice(1));
                    }else {
                        AudioSource.PlayClipAtPoint(error_sound, this.transform.position);
                        print("no jinbi js");
                        close_all();
                        back_close = false;
                        player_close = true;
                        iap_close = false;
                        iap_jinbi_all.SetActive(true);
                        iap_zuanshi_all.SetActive(false);
                    }
                }

                if(hit.collider.gameObject == button_1in3) if(hit.transform.localScale.x == 0.9f){
                    if(player_ui.user_zuanshi >= int.Parse(upgrade_ui.choice1in3_text.text)){
                        close_all();
                        upgrade_ui.StartCoroutine(upgrade_ui.choose_choice(3));
                    }else {
                        AudioSource.PlayClipAtPoint(error_sound, this.transform.position);
                        print("no zuanshi js");
                        close_all();
                        back_close = false;
                        player_close = true;
                        iap_close = false;
                        iap_jinbi_all.SetActive(false);
                        iap_zuanshi_all.SetActive(true);
                    }
                }

                if(hit.collider.gameObject == button_1in5) if(hit.transform.localScale.x == 0.9f){
                    if(player_ui.user_zuanshi >= int.Parse(upgrade_ui.choice1in5_text.text)){
                        close_all();
                        upgrade_ui.StartCoroutine(upgrade_ui.choose_choice(5));
                    }else {
                        AudioSource.PlayClipAtPoint(error_sound, this.transform.position);
                        print("no zuanshi js");
                        close_all();
                        back_close = false;
                        player_close = true;
                        iap_close = false;
                        iap_jinbi_all.SetActive(false);
                        iap_zuanshi_all.SetActive(true);
                    }
                }

                // The toggle reads the enabled state of the friends_mark renderer and flips it,
                // and user_data.friends_only is set to the new value each time.
                if(hit.collider.gameObject == button_friends) if(hit.transform.localScale.x == 0.9f){
                    if(friends_mark.GetComponent<Renderer>().enabled == true){
                        friends_mark.GetComponent<Renderer>().enabled = false;
                        user_data.friends_only = false;
                    }else{
                        friends_mark.GetComponent<Renderer>().enabled = true;
                        user_data.friends_only = true;
                    }
                }
            }    		
	    }
        // This runs after the release handlers so they can still see the 0.9 scale. It restores
        // every button on any release, including releases over nothing.
        if(Input.GetMouseButtonUp(0)) reset_button();
		// Each panel eases toward its hidden offset at rate 5, or toward 0 at rate 11, multiplied
		// by frame time. At about 60 fps (deltaTime ≈ 0.0167), an opening panel covers about 18%
		// of the remaining gap per frame and a closing one about 8%. Mathf.Lerp clamps t at 1, so
		// a frame longer than about 0.091 s snaps an opening panel straight to 0.
		if(mainbar_close == true){Vector3 p = mainbar_all.transform.localPosition; p.x = Mathf.Lerp(p.x, 2, Time.deltaTime * 5); mainbar_all.transform.localPosition = p;}
			else{Vector3 p = mainbar_all.transform.localPosition; p.x = Mathf.Lerp(p.x, 0, Time.deltaTime * 11); mainbar_all.transform.localPosition = p;}
		if(battlefield_close == true){Vector3 p = battlefield_all.transform.localPosition; p.x = Mathf.Lerp(p.x, 2, Time.deltaTime * 5); battlefield_all.transform.localPosition = p;}
			else{Vector3 p = battlefield_all.transform.localPosition; p.x = Mathf.Lerp(p.x, 0, Time.deltaTime * 11); battlefield_all.transform.localPosition = p;}
		if(gametype_close == true){Vector3 p = gametype_all.transform.localPosition; p.x = Mathf.Lerp(p.x, 2, Time.deltaTime * 5); gametype_all.transform.localPosition = p;}
			else{Vector3 p = gametype_all.transform.localPosition; p.x = Mathf.Lerp(p.x, 0, Time.deltaTime * 11); gametype_all.transform.localPosition = p;}
		if(airfield_close == true){Vector3 p = airfield_all.transform.localPosition; p.x = Mathf.Lerp(p.x, 2, Time.deltaTime * 5); airfield_all.transform.localPosition = p;}
			else{Vector3 p = airfield_all.transform.localPosition; p.x = Mathf.Lerp(p.x, 0, Time.deltaTime * 11); airfield_all.transform.localPosition = p;}
		if(community_close == true){Vector3 p = community_all.transform.localPosition; p.x = Mathf.Lerp(p.x, 2, Time.deltaTime * 5); community_all.transform.localPosition = p;}
			else{Vector3 p = community_all.transform.localPosition; p.x = Mathf.Lerp(p.x, 0, Time.deltaTime * 11); community_all.transform.localPosition = p;}
		// The back, select, player, choice, IAP and point panels move on z. Back hides at 1,
		// player at -1, and select, choice, IAP and point at -2. Among the x panels, state hides
		// at -2, server at 3 and the rest at 2.
		if(back_close == true){Vector3 p = back_all.transform.localPosition; p.z = Mathf.Lerp(p.z, 1, Time.deltaTime * 5); back_all.transform.localPosition = p;}
			else{Vector3 p = back_all.transform.localPosition; p.z = Mathf.Lerp(p.z, 0, Time.deltaTime * 11); back_all.transform.localPosition = p;}
		if(select_close == true){Vector3 p = select_all.transform.localPosition; p.z = Mathf.Lerp(p.z, -2, Time.deltaTime * 5); select_all.transform.localPosition = p;}
			else{Vector3 p = select_all.transform.localPosition; p.z = Mathf.Lerp(p.z, 0, Time.deltaTime * 11); select_all.transform.localPosition = p;}
		if(state_close == true){Vector3 p = state_all.transform.localPosition; p.x = Mathf.Lerp(p.x, -2, Time.deltaTime * 5); state_all.transform.localPosition = p;}
			else{Vector3 p = state_all.transform.localPosition; p.x = Mathf.Lerp(p.x, 0, Time.deltaTime * 11); state_all.transform.localPosition = p;}
		if(upgrade_close == true){Vector3 p = upgrade_all.transform.localPosition; p.x = Mathf.Lerp(p.x, 2, Time.deltaTime * 5); upgrade_all.transform.localPosition = p;}
			else{Vector3 p = upgrade_all.transform.localPosition; p.x = Mathf.Lerp(p.x, 0, Time.deltaTime * 11); upgrade_all.transform.localPosition = p;}
		if(player_close == true){Vector3 p = player_all.transform.localPosition; p.z = Mathf.Lerp(p.z, -1, Time.deltaTime * 5); player_all.transform.localPosition = p;}
			else{Vector3 p = player_all.transform.localPosition; p.z = Mathf.Lerp(p.z, 0, Time.deltaTime * 11); player_all.transform.localPosition = p;}
		if(choice_close == true){Vector3 p = button_choice_all.transform.localPosition; p.z = Mathf.Lerp(p.z, -2, Time.deltaTime * 5); button_choice_all.transform.localPosition = p;}
			else{Vector3 p = button_choice_all.transform.localPosition; p.z = Mathf.Lerp(p.z, 0, Time.deltaTime * 11); button_choice_all.transform.localPosition = p;}
		if(iap_close == true){Vector3 p = iap_all.transform.localPosition; p.z = Mathf.Lerp(p.z, -2, Time.deltaTime * 5); iap_all.transform.localPosition = p;}
			else{Vector3 p = iap_all.transform.localPosition; p.z = Mathf.Lerp(p.z, 0, Time.deltaTime * 11); iap_all.transform.localPosition = p;}
        if(point_close == true){Vector3 p = upgrade_point_all.transform.localPosition; p.z = Mathf.Lerp(p.z, -2, Time.deltaTime * 5); upgrade_point_all.transform.localPosition = p;}
            else{Vector3 p = upgrade_point_all.transform.localPosition; p.z = Mathf.Lerp(p.z, 0, Time.deltaTime * 11); upgrade_point_all.transform.localPosition = p;}
        if(server_close == true){Vector3 p = server_all.transform.localPosition; p.x = Mathf.Lerp(p.x, 3, Time.deltaTime * 5); server_all.transform.localPosition = p;}
            else{Vector3 p = server_all.transform.localPosition; p.x = Mathf.Lerp(p.x, 0, Time.deltaTime * 11); server_all.transform.localPosition = p;}
        // Opens the main bar and player panel and hides the connecting indicator only when both
        // static ready flags are true while the main bar, player panel and back button are all
        // hidden. Opening the bar clears mainbar_close, so this fires once for each such state.
        if(player_ready && plane_ready && player_close && mainbar_close && back_close){
            mainbar_close = false;
            player_close = false;
            connecting.SetActive(false);
        }
	}

    /// <summary>
    /// Marks every panel hidden except the player panel. Callers that need player_close changed set
    /// it themselves before or after this call.
    /// </summary>
    public void close_all(){
    	mainbar_close = true;
        battlefield_close = true;
        gametype_close = true;
        airfield_close = true;
        community_close = true;
		select_close = true;
		state_close = true;
		upgrade_close = true;
        back_close = true;
		choice_close = true;
		iap_close = true;
        point_close = true;
        server_close = true;
    }

    /// <summary>
    /// Returns to the plane view. It refreshes the airfield data, hides everything, opens the
    /// player, select, back, state and upgrade panels, and shows the plane for cur_plane_id.
    /// </summary>
    public void enter_upgrade(){
        airfield_ui.refresh_data();
        close_all();
        player_close = false;
        select_close = false;
        back_close = false;
        state_close = false;
        upgrade_close = false;
        airfield_plane_manager.change_plane(airfield_ui.cur_plane_id);
    }

    /// <summary>
    /// Puts every listed button back to scale 1, clearing the press marker. A shrunk button stays
    /// at 0.9 until the next release anywhere.
    /// </summary>
    public void reset_button(){
        button_battlefield.transform.localScale = new Vector3(1,1,1);
        button_airfield.transform.localScale = new Vector3(1,1,1);
        button_community.transform.localScale = new Vector3(1,1,1);
        button_logout.transform.localScale = new Vector3(1,1,1);
        button_mission.transform.localScale = new Vector3(1,1,1);
        button_onevone.transform.localScale = new Vector3(1,1,1);
        button_deathmatch.transform.localScale = new Vector3(1,1,1);
        button_teamfight.transform.localScale = new Vector3(1,1,1);
        button_joinafight.transform.localScale = new Vector3(1,1,1);
        button_hostafight.transform.localScale = new Vector3(1,1,1);
        button_aircraft.transform.localScale = new Vector3(1,1,1);
        button_help.transform.localScale = new Vector3(1,1,1);
        button_collection.transform.localScale = new Vector3(1,1,1);
        button_gossip.transform.localScale = new Vector3(1,1,1);
        button_question.transform.localScale = new Vector3(1,1,1);
        button_bugreport.transform.localScale = new Vector3(1,1,1);
        button_back.transform.localScale = new Vector3(1,1,1);
        button_buy.transform.localScale = new Vector3(1,1,1);
        button_preves.transform.localScale = new Vector3(1,1,1);
        button_next.transform.localScale = new Vector3(1,1,1);
        button_upgrade.transform.localScale = new Vector3(1,1,1);
        button_iap_jinbi.transform.localScale = new Vector3(1,1,1);
        button_iap_zuanshi.transform.localScale = new Vector3(1,1,1);
        button_1in1.transform.localScale = new Vector3(1,1,1);
        button_1in3.transform.localScale = new Vector3(1,1,1);
        button_1in5.transform.localScale = new Vector3(1,1,1);
        button_friends.transform.localScale = new Vector3(1,1,1);
    }
    /// <summary>
    /// Waits two seconds after the caller's dark() call. It then stores "login" in
    /// loading.levelname and loads the scene named "loading".
    /// </summary>
    public IEnumerator logout(){
        yield return new WaitForSeconds(2);
        loading.levelname = "login";
        Application.LoadLevel("loading");
    }
    /// <summary>
    /// Works the same way as logout, but stores "help" as the level name before loading the
    /// "loading" scene.
    /// </summary>
    public IEnumerator go_help(){
        yield return new WaitForSeconds(2);
        loading.levelname = "help";
        Application.LoadLevel("loading");
    }
    public void testnet(){
        return;
    }
}
