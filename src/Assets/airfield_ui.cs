/*
 * Downloads the plane table from the server and sends unlock and update requests for the chosen
 * plane. Start turns the three path fields into full URLs by prefixing user_data.server_url, so
 * they must hold only paths before Start runs; it then begins the download. Every request posts
 * plane_form: the name, the password and cur_plane_id.
 */
using UnityEngine;
using System.Collections;

public class airfield_ui : MonoBehaviour {
    public string download_url, unlock_url, update_url;
    public string[] www_data;
    public int cur_plane_id;
    public TextMesh plane_price_text;
    public player_ui player_ui;
    public mainbar_ui mainbar_ui;
    public int down_time;

    void Start(){
        download_url = user_data.server_url + download_url;
        unlock_url = user_data.server_url + unlock_url;
        update_url = user_data.server_url + update_url;
        StartCoroutine(download_plane_data());
    }

    IEnumerator download_plane_data(){
        var download_www = new WWW( download_url , plane_form() );
        yield return download_www;
        if( string.IsNullOrEmpty(download_www.error) ){
            // Rows are split on '?' and fields on ','; refresh_data reads field 14 of the current
            // plane's row.
            www_data = download_www.text.Split('?');
        }else{
            // The first failure waits 3 seconds and retries, with down_time 1; a second failure
            // makes down_time 2 and loads the busy scene.
            down_time ++;
            if(down_time > 1){
                Application.LoadLevel("busy");
            }else{
                yield return new WaitForSeconds(3);
                StartCoroutine(download_plane_data());
            }
        }
    }

    public WWWForm plane_form(){
        var userForm = new WWWForm();
        userForm.AddField( "user_name" , user_data.user_name );
        userForm.AddField( "user_pw" , user_data.user_pw );
        userForm.AddField( "plane_id" , cur_plane_id );
        return userForm;
    }

    public void refresh_data(){
        // Before the download succeeds, www_data is null and this line throws.
        plane_price_text.text = www_data[cur_plane_id].Split(',')[14];
    }

    public IEnumerator unlock_plane(){
        var unlock_www = new WWW( unlock_url , plane_form() );
        yield return unlock_www;
        print(unlock_www.error ?? unlock_www.text);
        player_ui.redownload_user_data();
        mainbar_ui.enter_upgrade();
    }

    public IEnumerator update_user_data(){
        var update_www = new WWW( update_url , plane_form() );
        yield return update_www;
        print(update_www.error ?? update_www.text);
    }
}
