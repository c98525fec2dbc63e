using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in's scene and the game's statics are shared, so tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh device with an empty scene holding the GameManager, and builds the rest
/// in code, as the level's scene would hold it.
/// </summary>
public abstract class SceneTest
{
	protected const float dt = 0.02f;
	protected static readonly Vector2 screenCentre = new Vector2 (640, 360);

	protected SceneTest ()
	{
		EngineHost.ClearScene (true);
		EngineHost.SetPlatform (RuntimePlatform.LinuxPlayer);
		UserPrefs.currentEpisode = 1;
		UserPrefs.currentLevel = 2;
		UserPrefs.gameMode = UserPrefs.controlType = 0;
		UserPrefs.accelerometerFactor = 2;
		UserPrefs.isTutorialShownOneTime = UserPrefs.isTutorialFinished = false;
		Constants.currentPos = Constants.levelType = Constants.episode1Mode = Constants.escapeCount = 0;
		Constants.ratKilled = Constants.specialRatKilled = 0;
		Constants.joystickAlive = Constants.isWhip = false;
		Constants.specialFoodPerLevelFreeMode = new int[2, 9] {{1, 2, 3, 2, 3, 3, 4, 3, 4}, {4, 3, 3, 5, 4, 5, 6, 5, 6}};
		Variables.isFreeMode = Variables.isGamePaused = Variables.shouldUpdateScore = false;
		Wheels4Control.y_rotation = 0;
		new GameObject ("GameManager").AddComponent<GameManager> ();
	}

	protected static GameManager Game
	{
		get { return SingeltonBase<GameManager>.Instance; }
	}

	protected static void Run (float seconds)
	{
		for (int frame = (int)Math.Round (seconds / dt); frame > 0; frame--)
			EngineHost.Step (dt);
	}

	protected static GameObject Make (string name, string tag, Vector3 position, float box = 0, GameObject parent = null)
	{
		GameObject o = new GameObject (name) { tag = tag };
		o.transform.position = position;
		if (parent)
			o.transform.parent = parent.transform;
		if (box > 0)
			o.AddComponent<Collider> ().size = new Vector3 (box, box, box);
		return o;
	}

	protected static Rigidbody Body (GameObject o, float mass = 1, float drag = 0)
	{
		Rigidbody body = o.AddComponent<Rigidbody> ();
		body.mass = mass;
		body.drag = drag;
		body.useGravity = false;
		return body;
	}

	protected static bool Flag (GameObject o, string name)
	{
		return o.GetComponent<Animator> ().GetBool (name);
	}

	protected static float Coins
	{
		get { return PlayerPrefs.GetInt ("coins"); }
	}

	/// <summary>
	/// Holds a touch at the centre for a frame, then drags it by (x, y) stick radii.
	/// </summary>
	protected static void Stick (float x, float y)
	{
		EngineHost.Hold (screenCentre);
		EngineHost.Step (dt);
		EngineHost.Hold (new Vector2 (screenCentre.x + x * 100, screenCentre.y + y * 100));
		EngineHost.Step (dt);
	}

	protected static string Logged (Action action)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter ();
		Console.SetOut (log);
		try
		{
			action ();
		}
		finally
		{
			Console.SetOut (console);
		}
		return log.ToString ();
	}

	/// <summary>
	/// A main camera looking down on the ground from behind, with its follow and attack moves.
	/// </summary>
	protected static Camera MainCamera (Transform target = null)
	{
		GameObject o = Make ("Main Camera", "MainCamera", new Vector3 (0, 30, -10));
		o.transform.LookAt (Make ("Look", "Untagged", new Vector3 (0, 0, 10)).transform);
		Camera camera = o.AddComponent<Camera> ();
		camera.fieldOfView = 70;
		o.AddComponent<SmoothFollow> ().target = target;
		o.AddComponent<CameraMovementController> ();
		return camera;
	}
}
