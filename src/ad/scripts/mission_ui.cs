/*
 * Builds and drives the mission-selection screen. Start takes mission data cached in user_data or
 * downloads it, and setup_mission then picks up to four unfinished missions and puts a cloned
 * button on a random marker for each. It fills final_mission_id, mission_button_clone and
 * final_mission_pos in step, because Update indexes all three by the same i. Update eases the
 * camera from the origin toward its scene position and slides the menu bars in or out. It keeps
 * each button over its marker and turns a press then release on a button into
 * user_data.cur_mission_* values, after which go_mission loads the battle through the loading
 * scene.
 */
using UnityEngine;
using System.Collections;

public class mission_ui : MonoBehaviour {
    public GameObject earth, back_button, choose_bar, slide_bar, mission_button;
    public GameObject[] mission_level_all;
    public TextMesh mission_exp_text, mission_jinbi_text;

    public GameObject [] mission_button_clone, mission_pos;
    public int mission_count;

    public Vector3 new_pos,cam_pos;

    public GameObject[] final_mission_pos;
    public bool enter_mission;

    public GameObject finished_all;
    public TextMesh finished_text;

    public string down_mission_url;

    public string[] all_user_mission;

    public AudioClip button_sound;

    public mask_effect mask_effect;

    /// <summary>
    /// The object is moved to the origin below and Update eases it back to the position saved in
    /// cam_pos, which gives the opening zoom; mask_effect.bright runs half a second later.
    /// </summary>
    IEnumerator Start(){
        down_mission_url = user_data.server_url + down_mission_url;
        all_user_mission = user_data.user_mission;
        // Mission data kept in user_data from an earlier visit skips the download; otherwise
        // setup_mission runs only once download_mission succeeds.
        if( user_data.mission_data != null ){
            mission_data = user_data.mission_data;
            setup_mission();
        }else{
            StartCoroutine(download_mission());
        }
        enter_mission = false;
        cam_pos = transform.position;
        transform.position = Vector3.zero;
        finished_text.text = "CONGRATULATION!" + "\n" +
        "\n"+"YOU HAVE FINISHED ALL MISSIONS!"+"\n"+"\n" +
        "NOW GO TO BATTLEFIELD FIGHT WITH OTHER PLAYERS!" +"\n"+ "\n" +
        "MORE CHALLENGE ARE WAITING FOR YOU!";
        finished_all.SetActive(false);

        yield return new WaitForSeconds(0.5f);
        mask_effect.bright();
    }

    public void Update(){
        // move to position
        if(transform.position.z > cam_pos.z+0.1f && !enter_mission){
            // Each frame closes the fraction Time.deltaTime of the remaining gap, so the approach
            // slows near cam_pos and stops once z is within 0.1 above cam_pos.z; e.g. going from z
            // 0 toward -10 at 60 fps, the first frame moves about 0.17.
            transform.position = Vector3.Lerp(transform.position, cam_pos, Time.deltaTime);
        }

        // After a mission is chosen, the view heads back to the origin at twice the speed while
        // the back button, choose bar and slide bar slide off toward x 2, y 1 and y -1.
        if(enter_mission){
            transform.position = Vector3.Lerp(transform.position, Vector3.zero, Time.deltaTime*2);
            if(back_button.transform.localPosition.x < 2)
                back_button.transform.localPosition = new Vector3(Mathf.Lerp(back_button.transform.localPosition.x , 2 , Time.deltaTime*8) ,
                back_button.transform.localPosition.y , back_button.transform.localPosition.z);

            if(choose_bar.transform.localPosition.y < 1)
                choose_bar.transform.localPosition = new Vector3(choose_bar.transform.localPosition.x ,
                Mathf.Lerp(choose_bar.transform.localPosition.y , 1 , Time.deltaTime*8) , choose_bar.transform.localPosition.z);

            if(slide_bar.transform.localPosition.y > -1)
                slide_bar.transform.localPosition = new Vector3(slide_bar.transform.localPosition.x , 
                Mathf.Lerp(slide_bar.transform.localPosition.y , -1 , Time.deltaTime*8),slide_bar.transform.localPosition.z );
        }

        // Once the camera has passed z -6 on the way in, the same three bars slide onto the
        // screen; each stops 0.01 short of its Lerp target, because Lerp only approaches it and
        // never reaches it.
        if(transform.position.z < -6 && !enter_mission){
            if(back_button.transform.localPosition.x > 0.36f)
            back_button.transform.localPosition = new Vector3(Mathf.Lerp(back_button.transform.localPosition.x , 0.35f , Time.deltaTime*8) ,
            back_button.transform.localPosition.y , back_button.transform.localPosition.z);

            if(choose_bar.transform.localPosition.y > 0.29f)
            choose_bar.transform.localPosition = new Vector3(choose_bar.transform.localPosition.x ,
            Mathf.Lerp(choose_bar.transform.localPosition.y , 0.28f , Time.deltaTime*8) , choose_bar.transform.localPosition.z);

            if(slide_bar.transform.localPosition.y < -0.31f)
            slide_bar.transform.localPosition = new Vector3(slide_bar.transform.localPosition.x , 
            Mathf.Lerp(slide_bar.transform.localPosition.y , -0.3f , Time.deltaTime*8),slide_bar.transform.localPosition.z );

        }

        // final mission button clone
        if( mission_button_clone.Length > 0 ){
            for( var i=0 ; i < mission_button_clone.Length ; i++){
                // The marker's world position is projected to the viewport, and the button is
                // placed at depth 8 on the same sight line, so it overlays the marker at a fixed
                // distance in front of this camera.
                new_pos = camera.WorldToViewportPoint(final_mission_pos[i].transform.position);
                mission_button_clone[i].transform.position = camera.ViewportToWorldPoint(new Vector3(new_pos.x,new_pos.y,8));
                // A button is hidden while its marker's z plus 0.5 exceeds the earth's z, or while
                // the marker is less than 9 units deep in view.
                if( final_mission_pos[i].transform.position.z+0.5f > earth.transform.position.z ||
                new_pos.z < 9 ){
                    mission_button_clone[i].SetActive(false);
                }else{
                    mission_button_clone[i].SetActive(true);
                }
            }
        }

        //touch ray
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        // A press shrinks a mission button to 0.45 or the back button to 0.33; a release acts only
        // if that scale is still there, so press and release must hit the same object.
        if( Physics.Raycast( ray , out hit , 100 ) ){
            if(Input.GetMouseButtonDown(0)){
                if( System.Array.IndexOf(mission_button_clone, hit.collider.gameObject) >= 0 ){
                    hit.transform.localScale = new Vector3(0.45f,0.45f,0.45f);
                }else if( hit.collider.gameObject == back_button ){
                    hit.transform.localScale = new Vector3(0.33f,0.33f,0.33f);
                }
                AudioSource.PlayClipAtPoint(button_sound , transform.position);
            }

            if(Input.GetMouseButtonUp(0)){
                if( System.Array.IndexOf(mission_button_clone, hit.collider.gameObject) >= 0 ){
                    if( hit.transform.localScale == new Vector3(0.45f,0.45f,0.45f)){
                        for( var i=0 ; i<mission_button_clone.Length ; i++ ){
                            if( hit.collider.gameObject == mission_button_clone[i]){
                                // Each mission_data entry is '/'-separated: star count, exp,
                                // jinbi, then a comma-separated enemy list; clone i belongs to
                                // final_mission_id[i].
                                user_data.cur_mission_id = final_mission_id[i];
                                user_data.cur_mission_star = int.Parse(mission_data[final_mission_id[i]].Split('/')[0]);
                                user_data.cur_mission_exp = int.Parse(mission_data[final_mission_id[i]].Split('/')[1]);
                                user_data.cur_mission_jinbi = int.Parse(mission_data[final_mission_id[i]].Split('/')[2]);
                                user_data.cur_mission_enemy = mission_data[final_mission_id[i]].Split('/')[3].Split(',');
                                break;
                            }
                        }
                        StartCoroutine(go_mission());
                        this.mask_effect.dark();
                    }
                }else if( hit.collider.gameObject == back_button && hit.transform.localScale == new Vector3(0.33f,0.33f,0.33f)){
                    this.mask_effect.dark();
                    StartCoroutine(back());
                }

            }
        }

        // This must run after the release handling above, since resetting the scales first would
        // make those scale checks always fail.
        if(Input.GetMouseButtonUp(0)){
            reset_button();
        }
    }

    public IEnumerator back(){
        // The delay gives mask_effect.dark, started in Update, time to run before the main scene
        // is requested through the loading scene.
        yield return new WaitForSeconds(1.5f);
        loading.levelname = "main";
        Application.LoadLevel("loading");
    }

    public void reset_button(){
        // reset scale
        foreach( GameObject a in mission_button_clone){
            a.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
        }
        back_button.transform.localScale = new Vector3(0.4f,0.4f,0.4f);
    }

    public IEnumerator go_mission(){
        // Setting enter_mission starts the slide-out in Update during the 0.7 second wait.
        enter_mission = true;
        yield return new WaitForSeconds(0.7f);
        loading.levelname = "back01";
        Application.LoadLevel("loading");
    }

    public int down_time;

    IEnumerator download_mission(){
        var userForm = new WWWForm();
        userForm.AddField( "user_hash" , user_data.user_hash );

        var download_www = new WWW( down_mission_url , userForm );
        yield return download_www;
        print (download_www.text);
        // down_time counts consecutive failures: the first triggers one retry after 3 seconds, the
        // second sends the player back to main, and a success resets it to 0.
        if( string.IsNullOrEmpty(download_www.error) ){
            down_time = 0;
            // The reply is '?'-separated, one entry per mission id, and is cached in user_data for
            // later visits to this screen.
            mission_data = download_www.text.Split('?');
            user_data.mission_data = mission_data;
            setup_mission();
        }else{
            down_time ++;
            if( down_time > 1 ){
                loading.levelname = "main";
                Application.LoadLevel("loading");
            }else{
                yield return new WaitForSeconds(3);
                re_download_mission();
            }
        }
    }

    public void re_download_mission(){
        StartCoroutine(download_mission());
    }

    public string[] mission_data;

    public void setup_mission(){
        // turn off star
        for(var i=0; i<mission_level_all.Length; i++){
            mission_level_all[i].SetActive(false);
        }

        // Random.Range with ints excludes its upper bound, so 2 to 4 missions are offered, capped
        // by how many of the 34 remain: with 32 finished and a roll of 4, mission_count becomes 2;
        // with all 34 finished it is 0 and the finished panel shows.
        mission_count = Random.Range(2, 5);
        if( 34 - (user_data.user_mission.Length) < mission_count ){
            mission_count = 34 - (user_data.user_mission.Length);
        }

        if(mission_count == 0){
            finished_all.SetActive(true);
        }

        // The -1 fill matters because a new int array is all 0, which the IndexOf check below
        // would read as mission 0 already chosen.
        final_mission_id = new int[mission_count];
        for( var i=0 ; i<mission_count ; i++ ) final_mission_id[i] = -1;

        mission_button_clone = new GameObject[mission_count];
        final_mission_pos = new GameObject[mission_count];

        for( var i=0 ; i<mission_count ; i++ ){
            // get mission id
            for( var a=0 ; a<34 ; a++ ){
                // Takes the lowest id that is neither in user_mission (stored as strings) nor
                // already chosen, so missions are offered in id order rather than at random.
                if( (System.Array.IndexOf(user_data.user_mission, a.ToString()) < 0) &&
                (System.Array.IndexOf(final_mission_id, a) < 0) ){
                    final_mission_id[i] = a;
                    break;
                }
            }

            int star = int.Parse(mission_data[final_mission_id[i]].Split('/')[0]);
            int exp = int.Parse(mission_data[final_mission_id[i]].Split('/')[1]);
            int jinbi = int.Parse(mission_data[final_mission_id[i]].Split('/')[2]);
            // setup star
            for(var a=0; a<star; a++){
                // The first star entries are switched on, and the exp and jinbi texts are set just
                // before Instantiate; the stars are cleared again after it, so each pass starts
                // with all stars off.
                mission_level_all[a].SetActive(true);
            }

            // setup clone pos
            final_mission_pos[i] = mission_pos[Random.Range(0 , mission_pos.Length)];
            // Whenever the picked marker equals one already assigned, a new one is drawn and the
            // scan restarts from 0; slots after i are still null and never match.
            for( var a=0 ; a<final_mission_pos.Length ; ){
                if( final_mission_pos[i] == final_mission_pos[a] && i != a){
                    final_mission_pos[i] = mission_pos[Random.Range(0 , mission_pos.Length)];
                    a = 0;
                }else{
                    a++;
                }
            }

            mission_exp_text.text = exp.ToString();
            mission_jinbi_text.text = jinbi.ToString();
            mission_button_clone[i] = Instantiate(mission_button , transform.position , transform.rotation) as GameObject;
            mission_button_clone[i].SetActive(true);

            // turn off star
            for(var a=0; a<mission_level_all.Length; a++){
                mission_level_all[a].SetActive(false);
            }
        }
    }

    //mission id
    public int[] final_mission_id;
}
