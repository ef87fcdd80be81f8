/*
 * Loads the player's account record from the server and spreads it over this screen, user_data,
 * airfield_ui and mainbar_ui. Start waits half a second before calling download_userdata, and
 * mainbar_ui.player_ready stays false until a reply parses. check_plane, scheduled by Main every 2
 * seconds, shows multi_player_block when the plane list is empty.
 */
using UnityEngine;
using System.Collections;

public class player_ui : MonoBehaviour {
    public string download_url;

    public TextMesh jinbi_text, zuanshi_text, exp_text , id_text;

    public string user_id , last_login;
    public int user_exp , user_jinbi , user_zuanshi , user_cur_plane;
    public string [] user_all_plane_str , user_upgrade_point_str , user_all_plane_data_str;

    public int user_max_exp;

    public airfield_ui airfield_ui;
    public mainbar_ui mainbar_ui;

    public int down_time;

    public GameObject multi_player_block;

    IEnumerator Start(){
      // The block is drawn at 75% opacity.
      Color block_color = multi_player_block.renderer.material.color;
      block_color.a = 0.75f;
      multi_player_block.renderer.material.color = block_color;
        download_url = user_data.server_url + download_url;
        down_time = 0;
        mainbar_ui.player_ready = false;

        yield return new WaitForSeconds(0.5f);
        StartCoroutine(download_userdata());
    }

    public void Update(){

    }

    public void check_plane(){
        if(user_all_plane_str.Length > 0){
            if(multi_player_block.activeSelf)multi_player_block.SetActive(false);
        }
        else{
            if(!multi_player_block.activeSelf)multi_player_block.SetActive(true);
        }

    }

    IEnumerator download_userdata(){
        var userForm = new WWWForm();
        userForm.AddField( "user_name" , user_data.user_name );
        userForm.AddField( "user_pw" , user_data.user_pw );
        userForm.AddField( "user_hash" , user_data.user_hash );
        userForm.AddField( "user_id" , user_data.user_id );

        var user_data_WWW = new WWW( download_url , userForm );
        yield return user_data_WWW;
        print (user_data_WWW.text);
        // The reply is '/'-separated: id, last login, exp, jinbi, zuanshi, current plane,
        // comma-separated plane ids, comma-separated upgrade points, '?'-separated plane data, max
        // exp, comma-separated finished missions and numeric user id.
        if( string.IsNullOrEmpty(user_data_WWW.error) && !string.IsNullOrEmpty(user_data_WWW.text) ){
            string[] user_info = user_data_WWW.text.Split('/');
            user_id = user_info[0];
            last_login = user_info[1];
            user_data.user_last_login = user_info[1];
            user_exp = System.Int32.Parse(user_info[2]);
            user_data.user_exp = user_exp;
            user_jinbi = System.Int32.Parse(user_info[3]);
            user_zuanshi = System.Int32.Parse(user_info[4]);
            user_cur_plane = System.Int32.Parse(user_info[5]);
            user_all_plane_str = user_info[6].Split(',');
            user_data.user_all_plane_str = user_all_plane_str;
            user_upgrade_point_str = user_info[7].Split(',');
            user_all_plane_data_str = user_info[8].Split('?');
            user_max_exp = System.Int32.Parse(user_info[9]);
            user_data.user_mission = user_info[10].Split(',');
            user_data.user_id = System.Int32.Parse(user_info[11]);

            mainbar_ui.player_ready = true;
            airfield_ui.cur_plane_id = user_cur_plane;
            jinbi_text.text = user_jinbi.ToString();
            zuanshi_text.text = user_zuanshi.ToString();
            id_text.text = "ID:" + user_id;
            exp_text.text = user_exp.ToString();

            // airfield_ui.cur_plane_id is set before this short wait, so reset_all_plane sees it.
            yield return new WaitForSeconds(0.3f);
            mainbar_ui.airfield_plane_manager.reset_all_plane();
        }else{
            // One failure retries after 3 seconds; a second sends the player to the busy scene.
            down_time ++;
            if(down_time > 1){
                Application.LoadLevel("busy");
            }else{
                yield return new WaitForSeconds(3);
                redownload_user_data();
            }
        }
    }

    public void redownload_user_data(){
        StartCoroutine(download_userdata());
    }

    public void Main(){
        // First check after 1 second, then every 2 seconds.
        InvokeRepeating("check_plane" , 1 , 2);
    }
}
