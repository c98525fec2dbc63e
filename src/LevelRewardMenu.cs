/*
 * When an object named btnOk is clicked, removes the reward menu found by tag and quits the
 * application; Start and Update do nothing.
 */
using System; using System.IO; using System.Collections; using System.Collections.Generic; using UnityEngine; using UnityEngine.UI; using System.Text; using P31RestKit; using SimpleJSON;  public class LevelRewardMenu : MonoBehaviour {     // Use this for initialization
    private void Start ()     {                return;      }      // Update is called once per frame
    /// <summary>
    /// Quit has no effect when running in the editor.
    /// </summary>
    private void Update ()     {                  }      private void OnClick()     {		Debug.Log(this);		if (gameObject.name.Equals ("btnOk")) {			Destroy (GameObject.FindGameObjectWithTag ("RewardMenu"));			Application.Quit ();		}     } }
