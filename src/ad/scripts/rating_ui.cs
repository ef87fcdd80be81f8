/*
 * Shows a rating prompt once the player's exp passes 4000, and handles its confirm and cancel
 * buttons.
 */
using UnityEngine;

public class rating_ui : MonoBehaviour {

  public GameObject rating_frame , confirm_button , cancel_button;

  public player_ui player_ui;

  public void Start(){
      // The frame is drawn at 75% opacity.
      Color frame_color = rating_frame.renderer.material.color;
      frame_color.a = 0.75f;
      rating_frame.renderer.material.color = frame_color;
  }

  public void check(){
    // PlayerPrefs.GetInt returns 0 for a missing key, so the prompt keeps appearing until either
    // button stores 1.
    if(this.player_ui.user_exp > 4000
    && PlayerPrefs.GetInt("rating") == 0){
      rating_frame.SetActive(true);
    }
  }
  // detect touch
  public void Update() {
      var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
      RaycastHit hit;
      if (Physics.Raycast(ray, out hit, 100)) {
          if( Input.GetMouseButtonUp(0) ){
              // Confirm also opens the store review page; both buttons set the flag, so check
              // never shows the frame again.
              if( hit.collider.gameObject == confirm_button){
                  PlayerPrefs.SetInt("rating" , 1);
                  rating_frame.SetActive(false);
                  Application.OpenURL("itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=YOUR_APP_ID");
              }else if(hit.collider.gameObject == cancel_button){
                  rating_frame.SetActive(false);
                  PlayerPrefs.SetInt("rating" , 1);
              }
          }
      }

  }

  public void Main(){
    // First check after 5 seconds, then every 3.
    InvokeRepeating("check" , 5 ,3);
  }
}
