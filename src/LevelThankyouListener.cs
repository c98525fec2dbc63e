/*
 * Enables the sub-menu background at start and, when clicked, destroys the thank-you popup found
 * by tag and frees unused assets; unlike the part-completed button, it leaves the game state
 * unchanged.
 */
using System; using System.IO; using System.Collections; using System.Collections.Generic; using UnityEngine; using UnityEngine.UI; using System.Text; using P31RestKit; using SimpleJSON;  public class LevelThankyouListener : MonoBehaviour {     // Use this for initialization
    private void Start ()
    {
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
				Destroy (GameObject.FindGameObjectWithTag ("LevelThankyou"));
				Resources.UnloadUnusedAssets ();	
			}
		}
}
