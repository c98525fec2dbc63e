using UnityEngine;

/// <summary>
/// The steps of the level 1 tutorial; completing the tap chase hides its callout.
/// </summary>
public class TutorialManager : NonPersistantSingeltonBase<TutorialManager>
{
	public enum CallOutState
	{
		TapChaseComplete
	}

	public GameObject tapChaseCallOut;
	public CallOutState currentCallOut;

	public void SelectCallOut (CallOutState state)
	{
		currentCallOut = state;
		if (state == CallOutState.TapChaseComplete && tapChaseCallOut)
		{
			tapChaseCallOut.SetActive (false);
		}
	}
}
