using UnityEngine;

/// <summary>
/// On the object tagged Hud, or a child of it: counts the score up while a bite's score is being added,
/// and hides its labels at the level's end.
/// </summary>
public class HudMenuListener : MonoBehaviour
{
	private const float scorePerSecond = 1000;
	public GameObject[] labels = new GameObject[0];
	public float score;

	void Update ()
	{
		if (Variables.shouldUpdateScore)
		{
			score += scorePerSecond * Time.deltaTime;
		}
	}

	public void HideLabels ()
	{
		foreach (GameObject label in labels)
		{
			label.SetActive (false);
		}
	}
}
