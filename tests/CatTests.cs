/*
 * Checks the cat's gameplay in scenes built in code. CatScene assembles a HUD, a camera, the
 * ground, a tap effect, an optional joystick and the cat, which carries a NavMeshAgent, an
 * Animator, a body and the NavigateAgent script. Each test then drives the scene with taps, stick
 * moves, prey placed against the cat and runs of simulated time. Assertions read animator flags,
 * positions, camera field of view, game and sound states, food counters in Constants and values in
 * PlayerPrefs. Most tests set the shared statics in UserPrefs, Constants and Variables before
 * calling CatScene. Timing checks bracket a delay with one run just short of it and one just past
 * it.
 */
using UnityEngine;
using Xunit;

public class CatTests : SceneTest
{
	private GameObject cat;
	private NavMeshAgent agent;
	private Camera camera;
	private HudMenuListener hud;

	/// <summary>
	/// Builds the scene for one test; controlType 1 also adds the joystick object, and any other
	/// value leaves it out.
	/// </summary>
	private void CatScene (int controlType = 0)
	{
		UserPrefs.controlType = controlType;
		hud = Make ("Hud", "Hud", Vector3.zero).AddComponent<HudMenuListener> ();
		hud.labels = new [] { Make ("ScoreLabel", "Untagged", Vector3.zero) };
		camera = MainCamera ();
		Make ("EndCamera", "EndCamera", new Vector3 (0, 8, -20));
		Make ("Ground", "Untagged", new Vector3 (0, -200, 0), 400);
		Make ("TapEffect", "TapEffect", Vector3.zero).AddComponent<ParticleSystem> ();
		if (controlType == 1)
			Make ("Joystick", "Joystick", Vector3.zero).AddComponent<EasyMobileJoystick> ();
		cat = Make ("Cat", "Player", new Vector3 (0, 0.5f, 0), 1);
		// The cat stays inactive while its components and serialized fields are added, so no Awake
		// runs on a half-built cat. The SetActive(true) at the end calls Awake once on every
		// script in its hierarchy.
		cat.SetActive (false);
		agent = cat.AddComponent<NavMeshAgent> ();
		cat.AddComponent<Animator> ();
		Body (cat);
		Make ("twinklePosition", "Untagged", new Vector3 (0, 2, 0), 0, cat);
		NavigateAgent script = cat.AddComponent<NavigateAgent> ();
		EngineHost.SetSerialized (script, "agentMovementSpeed", 8f);
		EngineHost.SetSerialized (script, "translateSpeed", 10f);
		cat.SetActive (true);
	}

	/// <summary>
	/// Taps the screen point where the world point appears, then steps one frame so the tap is
	/// handled before the caller asserts.
	/// </summary>
	private static void Tap (Vector3 worldPoint)
	{
		EngineHost.Tap (EngineHost.ScreenPoint (worldPoint));
		EngineHost.Step (dt);
	}

	/// <summary>
	/// Puts the prey against the cat at the angle from its forward, for the next frame's contact.
	/// </summary>
	private GameObject Feed (string name, float angle = 0)
	{
		// The prey is tagged "eat" and placed 0.9 units from the cat's centre, rotated by the
		// angle about the vertical axis from the cat's forward.
		GameObject prey = Make (name, "eat", cat.transform.position + Quaternion.Euler (0, angle, 0) * cat.transform.forward * 0.9f, 1);
		Run (dt);
		return prey;
	}

	[Fact]
	public void TapMovesTheCatAndTapOnACreatureChasesIt ()
	{
		CatScene ();
		Run (dt);
		Vector3 ground = new Vector3 (6, 0, 10);
		Tap (ground);
		ParticleSystem tapEffect = GameObject.FindWithTag ("TapEffect").GetComponent<ParticleSystem> ();
		Assert.True (Flag (cat, "Run") && !Flag (cat, "Idle"));
		Assert.True (Vector3.Distance (tapEffect.transform.position, ground) < 0.01f && tapEffect.isPlaying);
		Run (0.5f);
		// The cat covers its distance from the start point in 0.52 s; dividing gives 8, the
		// agentMovementSpeed set in CatScene, to one decimal.
		Assert.Equal (8, Vector3.Distance (cat.transform.position, new Vector3 (0, 0.5f, 0)) / 0.52f, 1);
		Assert.True (camera.fieldOfView > 74, "widens while running");
		Run (2);
		Assert.True (Flag (cat, "Idle") && !Flag (cat, "Run"));
		// The cat stops between 3.3 and 3.5 units short of the tapped point, not on it.
		Assert.InRange (Vector3.Distance (cat.transform.position, ground), 3.3f, 3.5f);
		Assert.True (camera.fieldOfView < 65.1f, "narrows while idle");

		GameObject creature = Make ("Deer", "Untagged", new Vector3 (0, 0.5f, 25), 1);
		// The trigger child tagged TapTrigger makes a tap on the creature count as a tap on a
		// creature. The agent speed then rises from 8 to 12, and the cat faces the creature.
		Make ("TapTrigger", "TapTrigger", creature.transform.position, 3, creature).GetComponent<Collider> ().isTrigger = true;
		Tap (creature.transform.position);
		Run (1);
		Assert.Equal (12, agent.speed, 1);
		Assert.True (Vector3.Angle (cat.transform.forward, creature.transform.position - cat.transform.position) < 1);

		// A plain ground tap ends the chase, and the speed drops back to the 8 set in CatScene.
		EngineHost.Tap (EngineHost.ScreenPoint (ground));
		EngineHost.Step (dt, false);
		Run (dt);
		Assert.Equal (8, agent.speed);
	}

	[Theory]
	[InlineData ("corner")]
	[InlineData ("near")]
	[InlineData ("paused")]
	[InlineData ("before gameplay")]
	public void TapIsIgnored (string when)
	{
		if (when == "before gameplay")
			EngineHost.ClearScene ();
		CatScene ();
		Vector2 point = EngineHost.ScreenPoint (new Vector3 (0, 0, 10));
		if (when == "corner")
			point = new Vector2 (100, 650);
		else if (when == "near")
			point = EngineHost.ScreenPoint (new Vector3 (1, 0, 0.5f));
		// This raycast must hit something, so each case fails for its own reason and not for a
		// missed ground. "near" taps close to the cat at (0, 0.5, 0). "before gameplay" clears the
		// scene and taps with no frame run first.
		Assert.True (Physics.Raycast (camera.ScreenPointToRay (point), out _, 100));
		Variables.isGamePaused = when == "paused";
		if (when != "before gameplay")
			Run (dt);
		EngineHost.Tap (point);
		Run (0.5f);
		Assert.False (Flag (cat, "Run"));
		Assert.Equal (new Vector3 (0, 0.5f, 0), cat.transform.position);
	}

	[Fact]
	public void JoystickSteersTheCat ()
	{
		CatScene (1);
		Assert.Equal (65, camera.fieldOfView);
		Assert.False (agent.enabled);
		Run (dt);
		Stick (0.5f, 0.5f);
		Run (0.3f);
		Vector3 from = cat.transform.position;
		Run (0.2f);
		// The distance moved over the last 0.2 s gives 10, the translateSpeed set in CatScene, not
		// the agentMovementSpeed of 8. The agent is disabled under joystick control, as asserted
		// above.
		Assert.Equal (10, Vector3.Distance (from, cat.transform.position) / 0.2f, 2);
		Assert.Equal (135, cat.transform.eulerAngles.y, 1);
		Assert.True (Flag (cat, "Run"));
		Assert.Equal (GameManager.SoundState.RUNSOUND, Game.GetSoundState ());
		EngineHost.Release ();
		Run (3 * dt);
		Assert.True (Flag (cat, "Idle") && !Flag (cat, "Run"));
	}

	[Theory]
	[InlineData (1, 1)]
	[InlineData (2, 10)]
	public void JoystickKeepsTheCatInsideTheEpisodesArea (int episode, float reachedZ)
	{
		UserPrefs.currentEpisode = episode;
		CatScene (1);
		Run (dt);
		Stick (-1, 0);
		Run (1);
		// At speed 10, one second moves the cat about 10 units, and episode 2 reaches z 10.
		// Episode 1 holds the cat at z 1, rounded to whole units.
		Assert.Equal (reachedZ, cat.transform.position.z, 0);
	}

	[Fact]
	public void BitingTheLastFoodCompletesTheLevel ()
	{
		Constants.levelType = 2;
		UserPrefs.currentLevel = 1;
		CatScene ();
		GameObject prey = Feed ("Mouse");
		Assert.True (Flag (cat, "Attack"));
		// The second index is currentLevel minus one: level 1 reads [0, 0] here, and level 3 reads
		// [0, 2] in the defeat-mode test. One bite empties level 1's count.
		Assert.Equal (0, Constants.totalFoodPerLevel [0, 0]);
		Run (1.4f);
		Assert.True (hud.score > 0);
		Assert.Equal (GameManager.GameState.GAMEPLAY, Game.GetCurrentGameState ());
		Run (0.25f);
		Assert.Equal (GameManager.GameState.CAMERAROTATION, Game.GetCurrentGameState ());
		Assert.False (prey.activeSelf || hud.labels [0].activeSelf);
		Assert.True (cat.GetComponent<Rigidbody> ().isKinematic);
		Assert.False (camera.GetComponent<SmoothFollow> ().enabled);
		Assert.True (Flag (cat, "Win"));
		// The state leaves GAMEPLAY between 1.4 s and 1.65 s after the bite. It then stays in
		// CAMERAROTATION for about 5 s and becomes LEVELCOMPLETE between 4.8 s and 5.1 s after the
		// turn began.
		Run (4.8f);
		Assert.Equal (GameManager.GameState.CAMERAROTATION, Game.GetCurrentGameState ());
		Run (0.3f);
		Assert.Equal (GameManager.GameState.LEVELCOMPLETE, Game.GetCurrentGameState ());
	}

	/// <summary>
	/// The prey sits at 40 or 60 degrees from the cat's forward, so the bite limit lies between
	/// those two angles.
	/// </summary>
	[Theory]
	[InlineData (40, true)]
	[InlineData (60, false)]
	public void CatBitesOnlyPreyWithin50DegreesOfForward (float angle, bool bites)
	{
		CatScene ();
		Run (dt);
		Feed ("Mouse", angle);
		Assert.Equal (bites, Flag (cat, "Attack"));
	}

	[Theory]
	[InlineData (0, 0)]
	[InlineData (1, 2)]
	public void FoodCountsDownForBites2Point5SecondsApartInDefeatMode (int episode1Mode, int foodLeft)
	{
		Constants.levelType = 2;
		Constants.episode1Mode = episode1Mode;
		UserPrefs.currentLevel = 3;
		CatScene ();
		Run (dt);
		Feed ("First");
		Run (1);
		Feed ("TooSoon");
		// With episode1Mode 0, the count is 1 after TooSoon, which comes about 1 s after First, so
		// TooSoon didn't count. It drops to 0 after Second, about 2.6 s after First. With mode 1,
		// both asserts read 2.
		Assert.Equal (System.Math.Max (foodLeft, 1), Constants.totalFoodPerLevel [0, 2]);
		Run (1.6f);
		Feed ("Second");
		Assert.Equal (foodLeft, Constants.totalFoodPerLevel [0, 2]);
		Run (1.7f);
		// The camera rotation begins only in the case where the count reached 0.
		Assert.Equal (foodLeft == 0, Game.GetCurrentGameState () == GameManager.GameState.CAMERAROTATION);
	}

	[Fact]
	public void EveryFourthBitePlaysTheCameraAttackMove ()
	{
		CatScene (1);
		Run (dt);
		for (int bite = 1; bite <= 3; bite++)
		{
			Feed ("Mouse" + bite);
			Assert.Equal (65, camera.fieldOfView);
			Run (2.6f);
		}
		Feed ("Mouse4");
		// The first three bites, each 2.6 s apart, leave the field of view at 65. The fourth
		// narrows it to 55, and it is back at 65 within 0.4 s.
		Assert.Equal (55, camera.fieldOfView);
		Run (0.4f);
		Assert.Equal (65, camera.fieldOfView);
	}

	[Theory]
	[InlineData (true, false, GameManager.GameState.LEVELCOMPLETE)]
	[InlineData (true, true, GameManager.GameState.LEVELCOMPLETE)]
	[InlineData (false, false, GameManager.GameState.CRASHED)]
	public void LevelType3IsWonWhenSpecialKillsReachTheTarget (bool bite, bool freeMode, GameManager.GameState end)
	{
		Constants.levelType = 3;
		Variables.isFreeMode = freeMode;
		UserPrefs.currentLevel = 1;
		CatScene ();
		Run (dt);
		if (bite)
		{
			Feed ("SpecialRat(Clone)");
			Assert.Equal (1, Constants.specialRatKilled);
			// Only the table for the current mode is decremented, from 1 to 0; the other mode's
			// table keeps its 1.
			Assert.Equal (0, (freeMode ? Constants.specialFoodPerLevelFreeMode : Constants.specialFoodPerLevel) [0, 0]);
			Assert.Equal (1, (freeMode ? Constants.specialFoodPerLevel : Constants.specialFoodPerLevelFreeMode) [0, 0]);
		}
		else
			cat.GetComponent<NavigateAgent> ().SetLevelFail ();
		Run (7);
		Assert.Equal (end, Game.GetCurrentGameState ());
	}

	[Fact]
	public void LevelFailLosesAndCrashesFiveSecondsLater ()
	{
		CatScene ();
		Run (dt);
		cat.GetComponent<NavigateAgent> ().SetLevelFail ();
		Assert.Equal (GameManager.SoundState.LEVELFAILSOUND, Game.GetSoundState ());
		Assert.Equal (GameManager.GameState.CAMERAROTATION, Game.GetCurrentGameState ());
		// SetLevelFail switches to CAMERAROTATION at once, and the crash comes between 4.9 s and
		// 5.1 s later.
		Run (4.9f);
		Assert.True (Flag (cat, "Lose"));
		Assert.Equal (GameManager.GameState.CAMERAROTATION, Game.GetCurrentGameState ());
		Run (0.2f);
		Assert.Equal (GameManager.GameState.CRASHED, Game.GetCurrentGameState ());
	}

	[Fact]
	public void MouseTrapKnocksTheCatBackAndBlocksTapsForASecondAndAHalf ()
	{
		CatScene ();
		Run (dt);
		Make ("Trap", "MouseTrap", new Vector3 (0, 0.5f, 0.8f), 1);
		Run (2 * dt);
		Assert.Equal (GameManager.SoundState.CATHITSOUND, Game.GetSoundState ());
		Assert.True (Flag (cat, "Surprise"));
		// The exclamation effect is a clone made at (0, 2, 0), the position of the twinklePosition
		// child that CatScene gave the cat.
		Assert.Equal (new Vector3 (0, 2, 0), GameObject.Find ("ExclamationMarkEffect(Clone)").transform.position);
		Vector3 velocity = cat.GetComponent<Rigidbody> ().velocity;
		// The trap sits 0.8 units ahead on +z, and the cat is pushed up and back toward -z. Making
		// the body kinematic afterwards stops that motion, so the taps that follow start from
		// rest.
		Assert.True (velocity.y > 0 && velocity.z < 0);
		cat.GetComponent<Rigidbody> ().isKinematic = true;
		Run (1.3f);
		// A tap about 1.3 s after the hit is ignored. Once 1.5 s have passed the cat is idle, and
		// the same tap starts a run.
		Tap (new Vector3 (6, 0, 10));
		Assert.False (Flag (cat, "Run"));
		Run (0.2f);
		Assert.True (Flag (cat, "Idle"));
		Tap (new Vector3 (6, 0, 10));
		Assert.True (Flag (cat, "Run"));
	}

	[Fact]
	public void TutorialShownOnceIsHiddenAndFinished ()
	{
		UserPrefs.currentLevel = 1;
		UserPrefs.isTutorialShownOneTime = true;
		UserPrefs.Save ();
		GameObject tutorialRat = Make ("TutorialRat", "Untagged", Vector3.zero);
		GameObject tutorial = Make ("Tutorial", "Untagged", Vector3.zero);
		CatScene ();
		Run (dt);
		// With isTutorialShownOneTime saved on level 1, starting the scene hides both tutorial
		// objects and records the tutorial as finished.
		Assert.False (tutorialRat.activeSelf || tutorial.activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("isTutorialFinished"));
	}

	[Theory]
	[InlineData (0, "Control:Tap")]
	[InlineData (1, "Control:Joystick")]
	public void AwakeLogsTheControlType (int controlType, string designEvent)
	{
		Assert.Contains (designEvent, Logged (() => CatScene (controlType)));
	}

	[Fact]
	public void FirstChaseBiteOnLevel1CompletesTheTapChaseStep ()
	{
		UserPrefs.currentLevel = 1;
		GameObject callOut = Make ("TapChaseCallOut", "Untagged", Vector3.zero);
		Make ("Tutorial", "Untagged", Vector3.zero).AddComponent<TutorialManager> ().tapChaseCallOut = callOut;
		CatScene ();
		Run (dt);
		Feed ("Mouse");
		Assert.False (callOut.activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("isTutorialShownOneTime"));
		Assert.Equal (1, PlayerPrefs.GetInt ("isTutorialFinished"));
	}

	[Theory]
	[InlineData (2, "TouchCallOut(Clone)")]
	[InlineData (1, "TiltCallOut(Clone)")]
	public void CallOutFollowsTheAccelerometerFactor (int accelerometerFactor, string callOut)
	{
		UserPrefs.currentLevel = 1;
		UserPrefs.accelerometerFactor = accelerometerFactor;
		CatScene ();
		Assert.Contains ("GamePlay:Tutorial", Logged (() => cat.GetComponent<NavigateAgent> ().CreateCallOut ()));
		// The "(Clone)" suffix is the name that Instantiate gives a copy, so finding it proves the
		// call-out was instantiated.
		Assert.NotNull (GameObject.Find (callOut));
	}

	[Fact]
	public void LoadKeepsValuesThatWereNeverSaved ()
	{
		PlayerPrefs.SetInt ("gameMode", 0);
		UserPrefs.gameMode = 1;
		UserPrefs.controlType = 1;
		// Load takes gameMode from PlayerPrefs, 0 over the 1 set above. It leaves controlType at
		// 1, since this test sets no controlType key.
		UserPrefs.Load ();
		Assert.Equal (0, UserPrefs.gameMode);
		Assert.Equal (1, UserPrefs.controlType);
	}
}
