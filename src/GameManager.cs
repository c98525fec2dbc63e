using UnityEngine;

/// <summary>
/// Holds the game state and the sound state. No sound plays: the state is kept for the scripts to read
/// back.
/// </summary>
public class GameManager : SingeltonBase<GameManager>
{
	public enum GameState
	{
		GAMEPLAY,
		MISSIONDESCRIPTION,
		CAMERAROTATION,
		TIMEOVER,
		LEVELCOMPLETE,
		CRASHED
	}

	public enum SoundState
	{
		NONE,
		BGSOUND,
		BUTTONCLICKSOUND,
		RUNSOUND,
		ATTACKSOUND,
		CATHITSOUND,
		SCREAMSOUND,
		RATDEATH,
		VEHICLECRASHSOUND,
		LEVELFAILSOUND,
		LEVELSUCCESSSOUND
	}

	private GameState gameState;
	private SoundState soundState;

	void Start ()
	{
		ChangeState (GameState.GAMEPLAY);
	}

	public void ChangeState (SoundState state)
	{
		soundState = state;
	}

	/// <summary>
	/// Entering GAMEPLAY lets the player move.
	/// </summary>
	public void ChangeState (GameState state)
	{
		gameState = state;
		if (state == GameState.GAMEPLAY)
		{
			Variables.canPlayerMove = true;
		}
	}

	public void ChangeState (SoundState sound, GameState state)
	{
		ChangeState (sound);
		ChangeState (state);
	}

	public GameState GetCurrentGameState ()
	{
		return gameState;
	}

	public SoundState GetSoundState ()
	{
		return soundState;
	}

	public void AddCoins (int coins)
	{
		PlayerPrefs.SetInt ("coins", PlayerPrefs.GetInt ("coins", 0) + coins);
		PlayerPrefs.Save ();
	}
}
