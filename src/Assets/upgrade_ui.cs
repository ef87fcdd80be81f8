/*
 * Shows the upgrade prices of the current plane and sends an upgrade choice to the server. Start
 * prefixes server_url onto upgrade_url. update_upgrade_price reads fields 16 to 18 of that plane's
 * row in airfield_ui.www_data. choose_choice posts airfield_ui's plane form plus the choice, then
 * downloads the user data again and reopens the upgrade view.
 */
using UnityEngine;
using System.Collections;

public class upgrade_ui : MonoBehaviour {
    public string upgrade_url;
    public TextMesh choice1in1_text, choice1in3_text, choice1in5_text;
    public airfield_ui airfield_ui;
    public player_ui player_ui;
    public mainbar_ui mainbar_ui;

    void Start(){
        upgrade_url = user_data.server_url + upgrade_url;
    }

    public void update_upgrade_price(){
        string[] plane_data = airfield_ui.www_data[airfield_ui.cur_plane_id].Split(',');
        choice1in1_text.text = plane_data[16];
        choice1in3_text.text = plane_data[17];
        choice1in5_text.text = plane_data[18];
    }

    // 1 (coins), 3 or 5 (diamonds): the server keeps the best of that many random rises
    public IEnumerator choose_choice(int choice){
        var userForm = airfield_ui.plane_form();
        userForm.AddField( "choice" , choice );
        var upgrade_www = new WWW( upgrade_url , userForm );
        yield return upgrade_www;
        print(upgrade_www.error ?? upgrade_www.text);
        player_ui.redownload_user_data();
        mainbar_ui.enter_upgrade();
    }
}
