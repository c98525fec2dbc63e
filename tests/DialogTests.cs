/*
 * Builds a result dialog in code and checks what a click on its button does, for three button
 * scripts chosen by the dialog's tag. Each test goes through Dialog and then Click. Dialog also
 * makes a hidden background and hands it to a SubMenuManager, runs one frame and then sets the
 * mission-description state. Click sends OnClick and runs one more frame.
 */
using UnityEngine;
using Xunit;

public class DialogTests : SceneTest
{
	private GameObject background;

	/// <summary>
	/// A dialog with the given tag holding a button with that script, over a hidden menu background.
	/// </summary>
	private GameObject Dialog (string tag, string buttonName)
	{
		background = Make ("Background", "Untagged", Vector3.zero);
		background.SetActive (false);
		// The background starts hidden so the tests can see whether the button's script shows it
		// on the first frame. With btnOk the tests expect it shown; with btnCancel they expect it
		// to stay hidden.
		Make ("SubMenuManager", "Untagged", Vector3.zero).AddComponent<SubMenuManager> ().background = background;
		GameObject button = Make (buttonName, "Untagged", Vector3.zero, 0, Make ("Dialog", tag, Vector3.zero));
		if (tag == "ParkingAchieved")
			button.AddComponent<LevelPartCompleted> ();
		else if (tag == "LevelThankyou")
			button.AddComponent<LevelThankyouListener> ();
		else
			button.AddComponent<LevelRewardMenu> ();
		Run (dt);
		Game.ChangeState (GameManager.GameState.MISSIONDESCRIPTION);
		return button;
	}

	private static void Click (GameObject button)
	{
		// The frame after the message lets removals and state changes made by the handler show
		// before the asserts look objects up by tag.
		button.SendMessage ("OnClick");
		Run (dt);
	}

	[Fact]
	public void ParkingAchievedOkClosesTheDialogAndResumesPlay ()
	{
		GameObject ok = Dialog ("ParkingAchieved", "btnOk");
		Assert.True (background.activeSelf);
		Click (ok);
		Assert.Null (GameObject.FindWithTag ("ParkingAchieved"));
		Assert.Equal (GameManager.SoundState.BUTTONCLICKSOUND, Game.GetSoundState ());
		Assert.Equal (GameManager.GameState.GAMEPLAY, Game.GetCurrentGameState ());
	}

	[Fact]
	public void ThankYouOkClosesTheDialogAndKeepsTheState ()
	{
		GameObject ok = Dialog ("LevelThankyou", "btnOk");
		Assert.True (background.activeSelf);
		Click (ok);
		Assert.Null (GameObject.FindWithTag ("LevelThankyou"));
		Assert.Equal (GameManager.GameState.MISSIONDESCRIPTION, Game.GetCurrentGameState ());
	}

	[Fact]
	public void RewardOkClosesTheDialogAndQuits ()
	{
		Click (Dialog ("RewardMenu", "btnOk"));
		Assert.Null (GameObject.FindWithTag ("RewardMenu"));
		Assert.True (EngineHost.hasQuit);
	}

	[Theory]
	[InlineData ("ParkingAchieved")]
	[InlineData ("LevelThankyou")]
	[InlineData ("RewardMenu")]
	public void OnlyTheButtonNamedBtnOkActs (string tag)
	{
		Click (Dialog (tag, "btnCancel"));
		Assert.NotNull (GameObject.FindWithTag (tag));
		Assert.False (background.activeSelf);
		Assert.Equal (GameManager.GameState.MISSIONDESCRIPTION, Game.GetCurrentGameState ());
		Assert.False (EngineHost.hasQuit);
	}
}
