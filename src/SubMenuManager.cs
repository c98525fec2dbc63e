using UnityEngine;

/// <summary>
/// Shows the menu background behind a dialog.
/// </summary>
public class SubMenuManager : MonoBehaviour
{
	public GameObject background;

	public void EnableBackground ()
	{
		background.SetActive (true);
	}
}
