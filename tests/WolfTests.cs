/*
 * Tests the wolf's control script in a scene holding the wolf with a body, animator and constant
 * force, plus a joystick, a following main camera and an empty body. Movement comes from a touch
 * on the stick, the accelerometer, or keyboard axes on a desktop platform. The tests read speed,
 * yaw, animator flags and sound state. Other tests drive the time-over, fail and complete
 * sequences and check the camera orbit, the joystick's removal and the coins paid.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WolfTests : SceneTest
{
	private GameObject wolf;
	private Wheels4Control control;
	private EasyMobileJoystick joystick;
	private Camera camera;
	private GameObject emptyBody;

	private void WolfScene (RuntimePlatform platform = RuntimePlatform.Android, bool physicsStep = true)
	{
		EngineHost.SetPlatform (platform);
		emptyBody = Make ("EmptyBody", "Untagged", new Vector3 (0, 0, 5));
		joystick = Make ("Joystick", "Joystick", Vector3.zero).AddComponent<EasyMobileJoystick> ();
		wolf = Make ("Wolf", "Player", new Vector3 (0, 0.5f, 0), 1);
		wolf.AddComponent<Animator> ();
		Body (wolf);
		wolf.AddComponent<ConstantForce> ();
		Make ("twinklePosition", "Untagged", new Vector3 (0, 2, 0), 0, wolf);
		control = wolf.AddComponent<Wheels4Control> ();
		camera = MainCamera (wolf.transform);
		// One frame is stepped so the scripts have started before a test acts. The last test
		// passes false as the second argument here and in its own step.
		EngineHost.Step (dt, physicsStep);
	}

	/// <summary>
	/// Units a second that the wolf moves over the given time.
	/// </summary>
	private float Speed (float seconds = 0.2f)
	{
		Vector3 from = wolf.transform.position;
		Run (seconds);
		// Averages over 10 frames by default; 25.6 is the running speed from the stick, and 0
		// means the wolf held still.
		return Vector3.Distance (from, wolf.transform.position) / seconds;
	}

	[Fact]
	public void JoystickRunsTheWolfForwardFacingTheStick ()
	{
		WolfScene ();
		// Full forward gives 270° of yaw in episode 1, while a push of 0.015 of a radius only
		// walks.
		Stick (0, 1);
		Run (dt);
		Assert.Equal (25.6f, Speed (), 1);
		Assert.Equal (270, wolf.transform.eulerAngles.y, 1);
		Assert.True (Flag (wolf, "IsRun") && !Flag (wolf, "IsIdle"));
		Stick (0, 0.015f);
		Run (dt);
		Assert.True (Flag (wolf, "IsWalk") && !Flag (wolf, "IsRun"), "a slight push walks");
	}

	[Theory]
	[InlineData (0.5f, 0, true, true)]
	[InlineData (0, 0, false, false)]
	[InlineData (0, -0.2f, true, false)]
	[InlineData (0, -0.3f, true, true)]
	public void JoystickBandsChooseRunOrIdle (float x, float y, bool runs, bool runSound)
	{
		// Full right or a pull of 0.3 back runs with the run sound, a pull of 0.2 runs silently,
		// and a centred stick idles.
		WolfScene ();
		Stick (x, y);
		Run (dt);
		Assert.Equal (runs ? 25.6f : 0, Speed (), 1);
		Assert.Equal (runs, Flag (wolf, "IsRun"));
		Assert.Equal (!runs, Flag (wolf, "IsIdle"));
		Assert.Equal (runSound, Game.GetSoundState () == GameManager.SoundState.RUNSOUND);
	}

	[Theory]
	[InlineData (1, 0, 286.7f)]
	[InlineData (2, 0, 16.7f)]
	[InlineData (2, 90, 106.7f)]
	public void FacingFollowsTheEpisode (int episode, float yRotation, float yaw)
	{
		UserPrefs.currentEpisode = episode;
		Wheels4Control.y_rotation = yRotation;
		// 16.7° is atan(0.3 / 1), the stick's angle from straight ahead. Episode 1 adds it to 270,
		// and episode 2 adds it to y_rotation, giving 16.7 and 106.7.
		WolfScene ();
		Stick (0.3f, 1);
		Run (dt);
		Assert.Equal (yaw, wolf.transform.eulerAngles.y, 0);
	}

	[Fact]
	public void HardSidePushesPlayTurnsOnAlternateSides ()
	{
		WolfScene ();
		Stick (0.8f, 0.5f);
		Run (dt);
		Assert.True (Flag (wolf, "IsRightTurn"));
		// The turn flag clears within 0.4 seconds while the run goes on. After a release the same
		// right push no longer turns, but a left one does.
		Run (0.4f);
		Assert.False (Flag (wolf, "IsRightTurn"));
		Assert.True (Flag (wolf, "IsRun"));
		EngineHost.Release ();
		Run (0.5f);
		Stick (0.8f, 0.5f);
		Run (dt);
		Assert.False (Flag (wolf, "IsRightTurn"));
		Stick (-0.8f, 0.5f);
		Run (dt);
		Assert.True (Flag (wolf, "IsLeftTurn"));
	}

	[Theory]
	[InlineData (false, 9, 11)]
	[InlineData (true, 0, 0)]
	public void RunningOffConcreteInEpisode2LeavesGrass (bool onConcrete, int fewest, int most)
	{
		UserPrefs.currentEpisode = 2;
		WolfScene ();
		if (onConcrete)
			Make ("Road", "Concrete", Vector3.zero, 500).GetComponent<Collider> ().isTrigger = true;
		Stick (0, 1);
		Run (1);
		// Grass effects are counted by name among untagged objects: 9 to 11 over 50 frames off
		// concrete, none inside the 500-unit concrete trigger.
		int grass = GameObject.FindGameObjectsWithTag ("Untagged").Count (o => o.name == "GrassEffect(Clone)");
		Assert.InRange (grass, fewest, most);
	}

	[Fact]
	public void WhipModeRunsAt44 ()
	{
		Constants.isWhip = true;
		WolfScene ();
		Run (dt);
		Assert.Equal (44, Speed (), 1);
	}

	[Fact]
	public void TiltBeyondTheReferenceMovesTheWolf ()
	{
		WolfScene ();
		EngineHost.SetAcceleration (new Vector3 (0, 0.3f, 0));
		// The reference is taken at a y of 0.3 while the factor is still 2. A reading of 0.35
		// leaves the wolf still, while 0.6, which is 0.3 past the reference, moves it at 0.3 ×
		// walkSpeed × 2 and narrows the view to 35°.
		control.setAccelerometerReference ();
		UserPrefs.accelerometerFactor = 1;
		EngineHost.SetAcceleration (new Vector3 (0, 0.35f, 0));
		Assert.Equal (0, Speed (), 3);
		EngineHost.SetAcceleration (new Vector3 (0, 0.6f, 0));
		Run (dt);
		Assert.Equal (0.3f * Constants.walkSpeed * 2, Speed (), 1);
		Assert.Equal (35, camera.fieldOfView);
	}

	[Fact]
	public void KeyboardAxesWalkRunBackOrIdle ()
	{
		WolfScene (RuntimePlatform.LinuxPlayer);
		EngineHost.SetAxis ("Vertical", 0.05f);
		Run (dt);
		Assert.True (Flag (wolf, "IsWalk"));
		EngineHost.SetAxis ("Vertical", 0.5f);
		Run (dt);
		Assert.True (Flag (wolf, "IsRun") && !Flag (wolf, "IsWalk"));
		Assert.Equal (GameManager.SoundState.RUNSOUND, Game.GetSoundState ());
		EngineHost.SetAxis ("Vertical", -0.5f);
		Run (dt);
		Assert.True (Flag (wolf, "IsWalkBack") && !Flag (wolf, "IsRun"));
		EngineHost.SetAxis ("Vertical", 0);
		Run (dt);
		Assert.True (Flag (wolf, "IsIdle"));
	}

	[Theory]
	[InlineData (0.5f, 1, 1, 40)]
	[InlineData (0.5f, -0.5f, 1, 340)]
	[InlineData (0, -1, dt, 340)]
	public void KeyboardTurnsWhileMovingOrAtOnceStanding (float vertical, float horizontal, float seconds, float yaw)
	{
		// Moving at 0.5, full right turns 40° in a second and half left turns 20° the other way;
		// standing, full left reaches the same 340° in a single frame.
		WolfScene (RuntimePlatform.LinuxPlayer);
		EngineHost.SetAxis ("Vertical", vertical);
		EngineHost.SetAxis ("Horizontal", horizontal);
		Run (seconds);
		Assert.Equal (yaw, wolf.transform.eulerAngles.y, 0);
	}

	[Fact]
	public void TimeOverInLevelType1OrbitsThenCompletesOnceWithCoins ()
	{
		Constants.levelType = 1;
		WolfScene ();
		Game.ChangeState (GameManager.GameState.TIMEOVER);
		// One frame after time over, level type 1 starts the orbit with the win flag set and the
		// follow camera off.
		Run (dt);
		Assert.Equal (GameManager.GameState.CAMERAROTATION, Game.GetCurrentGameState ());
		Assert.Equal (GameManager.SoundState.BGSOUND, Game.GetSoundState ());
		Assert.True (Flag (wolf, "IsWin"));
		Assert.False (camera.GetComponent<SmoothFollow> ().enabled);
		// No coins by 7.02 seconds; the level completes by 7.32, and the 50 coins arrive within
		// the next second.
		Run (7);
		Assert.Equal (0, Coins);
		Run (0.3f);
		Assert.Equal (GameManager.GameState.LEVELCOMPLETE, Game.GetCurrentGameState ());
		Assert.Equal (GameManager.SoundState.LEVELSUCCESSSOUND, Game.GetSoundState ());
		Run (1);
		Assert.Equal (50, Coins);
	}

	[Theory]
	[InlineData (1, GameManager.GameState.LEVELCOMPLETE, 50)]
	[InlineData (2, GameManager.GameState.TIMEOVER, 0)]
	public void TapEndsTheTimeOverOrbitOnlyInLevelType1 (int levelType, GameManager.GameState end, int coins)
	{
		Constants.levelType = levelType;
		WolfScene ();
		Game.ChangeState (GameManager.GameState.TIMEOVER);
		Run (1);
		// A tap one second in ends the orbit at once in level type 1; in type 2 the state stays
		// TIMEOVER with no coins.
		EngineHost.Tap (screenCentre);
		Run (dt);
		Assert.Equal (end, Game.GetCurrentGameState ());
		Assert.Equal (coins, Coins);
	}

	[Fact]
	public void LevelFailOrbitsSlowlyAndFinishesWithoutCompleting ()
	{
		WolfScene ();
		control.GameLevelFail ();
		Assert.Equal (GameManager.SoundState.VEHICLECRASHSOUND, Game.GetSoundState ());
		Assert.Equal (GameManager.GameState.CAMERAROTATION, Game.GetCurrentGameState ());
		Assert.True (wolf.GetComponent<Rigidbody> ().isKinematic);
		Vector3 before = camera.transform.position - emptyBody.transform.position;
		Run (1);
		Vector3 after = camera.transform.position - emptyBody.transform.position;
		// The fail orbit turns 30° a second around the empty body, measured in the ground plane.
		Assert.Equal (30, Vector3.Angle (new Vector3 (before.x, 0, before.z), new Vector3 (after.x, 0, after.z)), 0);
		// The joystick is gone between 1 and 1.1 seconds in.
		Run (0.1f);
		Assert.True (joystick == null);
		// At 18.1 seconds in, the fail orbit still holds the state and no coins have been paid.
		Run (17);
		Assert.Equal (GameManager.GameState.CAMERAROTATION, Game.GetCurrentGameState ());
		Assert.Equal (0, Coins);
	}

	[Fact]
	public void LevelCompleteOrbitsAfter1Point6SecondsAndEndsWithCoins ()
	{
		WolfScene ();
		control.GameLevelComplete ();
		// Still gameplay at 1.5 seconds, orbiting by 1.7, and complete with 50 coins by 9.
		Run (1.5f);
		Assert.Equal (GameManager.GameState.GAMEPLAY, Game.GetCurrentGameState ());
		Run (0.2f);
		Assert.Equal (GameManager.GameState.CAMERAROTATION, Game.GetCurrentGameState ());
		Run (7.3f);
		Assert.Equal (GameManager.GameState.LEVELCOMPLETE, Game.GetCurrentGameState ());
		Assert.Equal (50, Coins);
	}

	[Fact]
	public void SetLevelFailStopsTheWolfAndRemovesTheJoystick ()
	{
		WolfScene ();
		control.SetLevelFail ();
		Stick (0, 1);
		Assert.Equal (0, Speed (), 3);
		Assert.True (Flag (wolf, "IsFail"));
		Assert.True (joystick == null);
	}

	[Theory]
	[InlineData ("AttackOnPress", 0.2f, GameManager.SoundState.ATTACKSOUND)]
	[InlineData ("Attack", 0.5f, GameManager.SoundState.RATDEATH)]
	public void AttackLocksMovementForItsTime (string action, float locked, GameManager.SoundState sound)
	{
		WolfScene ();
		Stick (0, 1);
		wolf.SendMessage (action);
		Assert.True (Flag (wolf, "IsAttack"));
		Assert.Equal (sound, Game.GetSoundState ());
		// Held full forward throughout, the wolf stays still for the lock time, 0.2 seconds for
		// AttackOnPress and 0.5 for Attack, then runs again.
		Assert.Equal (0, Speed (locked), 3);
		Run (dt);
		Assert.True (Speed () > 20);
	}

	[Fact]
	public void AttackSoundPlaysAtMostOnceInTwoSeconds ()
	{
		WolfScene ();
		control.AttackOnPress ();
		// The sound state is reset so a later attack sound can be seen: there is none at 0.3
		// seconds, and it is back at 2.1.
		Game.ChangeState (GameManager.SoundState.NONE);
		Run (0.3f);
		control.AttackOnPress ();
		Assert.Equal (GameManager.SoundState.NONE, Game.GetSoundState ());
		Run (1.8f);
		control.AttackOnPress ();
		Assert.Equal (GameManager.SoundState.ATTACKSOUND, Game.GetSoundState ());
	}

	[Fact]
	public void GravityKicksAndFreezes ()
	{
		WolfScene ();
		Rigidbody body = wolf.GetComponent<Rigidbody> ();
		Assert.NotEqual (RigidbodyConstraints.None, body.constraints & RigidbodyConstraints.FreezePositionY);
		Run (1);
		Assert.Equal (RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ, body.constraints);
		control.setGravity ();
		Assert.True (body.useGravity);
		Run (1.9f);
		Assert.True (body.useGravity);
		Run (0.15f);
		Assert.False (body.useGravity);
		body.velocity = Vector3.zero;
		// The jump sets the velocity to (0, 5, 7). ApplyForce is then sent without a reset, so it
		// starts from that velocity.
		wolf.SendMessage ("ApplyForceJump");
		Assert.Equal (new Vector3 (0, 5, 7), body.velocity);
		wolf.SendMessage ("ApplyForce");
		Assert.Equal (new Vector3 (0, 15.75f, 12.5f), body.velocity);
		Assert.Equal (new Vector3 (0, -100000, 0), wolf.GetComponent<ConstantForce> ().force);
	}

	[Fact]
	public void BallisticVelocityReachesTheTarget ()
	{
		WolfScene ();
		Transform target = Make ("Target", "Untagged", wolf.transform.position + new Vector3 (10, 0, 0)).transform;
		Vector3 launch = control.ballisticVel (target, 45);
		// With Unity's default g of 9.81, range = v²·sin 2θ / g gives v = √(10 × 9.81) ≈ 9.9 for a
		// target 10 units off at 45°.
		Assert.Equal (9.9f, launch.magnitude, 1);
		Assert.Equal (45, Vector3.Angle (launch, new Vector3 (1, 0, 0)), 1);
	}

	[Fact]
	public void TutorialCallOutGivesWayToTheJoystickOnATap ()
	{
		UserPrefs.currentLevel = 1;
		GameObject jumpCallOut = Make ("JumpCallOut", "JumpCallOut", Vector3.zero);
		Assert.Contains ("GamePlay:Tutorial", Logged (() => WolfScene ()));
		Assert.NotNull (GameObject.Find ("TouchCallOut(Clone)"));
		EngineHost.Tap (screenCentre);
		Run (dt);
		Assert.True (Constants.joystickAlive);
		Assert.Null (GameObject.Find ("TouchCallOut(Clone)"));
		Assert.True (jumpCallOut == null);
		// 1.1 seconds later the tutorial has moved the game into mission description with the
		// joystick disabled; once gameplay resumes, it lasts through 5 seconds.
		Run (1.1f);
		Assert.Equal (GameManager.GameState.MISSIONDESCRIPTION, Game.GetCurrentGameState ());
		Assert.False (joystick.enableJoyStick);
		Assert.True (Flag (wolf, "IsIdle"));
		Game.ChangeState (GameManager.GameState.GAMEPLAY);
		Run (5);
		Assert.Equal (GameManager.GameState.GAMEPLAY, Game.GetCurrentGameState ());
	}

	[Theory]
	[InlineData (GameManager.GameState.MISSIONDESCRIPTION)]
	[InlineData (GameManager.GameState.TIMEOVER)]
	public void OutsideGameplayTheWolfIdlesBeforeItFindsTheJoystick (GameManager.GameState state)
	{
		Constants.levelType = 1;
		WolfScene (physicsStep: false);
		Game.ChangeState (state);
		// The wolf must idle after this frame in either state, with false passed as the second
		// argument.
		EngineHost.Step (dt, false);
		Assert.True (Flag (wolf, "IsIdle"));
	}
}
