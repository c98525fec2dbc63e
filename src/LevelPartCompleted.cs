/*
 * Drives the OK button of a completion popup: at start it enables the sub-menu background, and on
 * click it removes the popup, frees unused assets and returns the game to gameplay.
 */
using System; using System.IO; using System.Collections; using System.Collections.Generic; using UnityEngine; using UnityEngine.UI; using System.Text; using P31RestKit; using SimpleJSON;  public class LevelPartCompleted : MonoBehaviour {     // Use this for initialization
    private void Start ()
    {
			// Only an object named btnOk does this, so the script can sit on other objects without
			// side effects.
			if (this.gameObject.name.Equals ("btnOk")) {
				SingeltonBase<SubMenuManager>.Instance.EnableBackground ();
			}
       		
    }
		
    // Update is called once per frame
    private void Update ()
    {
		
    }    
		private void OnClick(){ 
			if(this.name.Equals("btnOk")){
				Destroy (GameObject.FindGameObjectWithTag ("ParkingAchieved"));
				Resources.UnloadUnusedAssets ();	
				SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.GAMEPLAY);
			}
		}
}
