/*
 * Fills the server buttons from the master server's host list and connects when one is clicked.
 * refresh_server requests hosts of user_data.game_type and waits half a second. It then shows one
 * button per host with that host's gameName and hides the rest; hosts beyond the button count get
 * no button. Update maps a released click on a button to its index and, after darkening the mask,
 * starts network_manager.connect_game with that index.
 */
using UnityEngine;
using System.Collections;

// the list of fights that other players host, one button a fight
public class server_ui : MonoBehaviour {
    public GameObject[] server_button;
    public network_manager network_manager;
    public mask_effect mask_effect;

    public IEnumerator refresh_server(){
        uLink.MasterServer.RequestHostList(user_data.game_type);
        yield return new WaitForSeconds(0.5f);
        uLink.HostData[] host_list = uLink.MasterServer.PollHostList();
        for(var i=0; i<server_button.Length; i++){
            server_button[i].SetActive(i < host_list.Length);
            if(i < host_list.Length)
                server_button[i].GetComponent<TextMesh>().text = host_list[i].gameName;
        }
    }

    public void Update(){
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if( Physics.Raycast(ray, out hit, 100) && Input.GetMouseButtonUp(0) ){
            // A hit on any other object gives -1 and is ignored.
            int server_id = System.Array.IndexOf(server_button, hit.collider.gameObject);
            if(server_id >= 0){
                mask_effect.dark();
                network_manager.StartCoroutine(network_manager.connect_game(server_id));
            }
        }
    }
}
