// Plays one level as the host would: builds the level's scene in code on the engine stand-in, then
// advances frames and taps at the rats, printing what the scripts do, until the level ends.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Each Step advances the clock by 0.02 s, so the 90 s limit allows at most 4500 frames.
	/// </summary>
	private const float frameTime = 0.02f;
	private const float timeLimit = 90;

	public static void Main ()
	{
		// Episode 1 and level 3 select the food table cell [0, 2] that Play watches; control type
		// 0 is tap control.
		UserPrefs.currentEpisode = 1;
		UserPrefs.currentLevel = 3;
		UserPrefs.controlType = 0;
		Constants.levelType = 2;
		Constants.episode1Mode = 0;
		// Prey path 0 is the first child of PreyPaths, the Path0 built below.
		Constants.currentPos = 0;
		SmoothFollow.height = 12;

		// GameManager's Start runs on the first Step and switches to GAMEPLAY, which also sets
		// Variables.canPlayerMove.
		new GameObject ("GameManager").AddComponent<GameManager> ();
		HudMenuListener hud = Tagged ("Hud", "Hud", Vector3.zero).AddComponent<HudMenuListener> ();
		hud.labels = new [] { new GameObject ("ScoreLabel") };
		Box (Tagged ("Ground", "Untagged", new Vector3 (0, -0.5f, 0)), new Vector3 (200, 1, 200));
		Tagged ("TapEffect", "TapEffect", Vector3.zero).AddComponent<ParticleSystem> ();
		Tagged ("EndCamera", "EndCamera", new Vector3 (0, 8, -20));
		GameObject paths = Tagged ("PreyPaths", "PreyPaths", Vector3.zero);
		paths.AddComponent<PreyPathFinder> ();
		GameObject path = Child (paths, "Path0", Vector3.zero);
		// The waypoints become Path0's children in this order, which is the order
		// PreyPathFinder.getPath returns them in.
		foreach (Vector3 point in new [] { new Vector3 (0, 0.5f, 30), new Vector3 (-25, 0.5f, 30), new Vector3 (-25, 0.5f, 50), new Vector3 (25, 0.5f, 50) })
			Child (path, "Waypoint", point);
		Box (Tagged ("HoleWest", "DestPos", new Vector3 (-40, 0.5f, 45)), new Vector3 (2, 1, 2));
		Box (Tagged ("HoleEast", "DestPos", new Vector3 (40, 0.5f, 45)), new Vector3 (2, 1, 2));

		GameObject cat = Tagged ("Cat", "Player", new Vector3 (0, 0.5f, 0));
		// The cat stays inactive while its components are added and its serialized speeds are set,
		// and it is switched on only afterwards.
		cat.SetActive (false);
		cat.AddComponent<NavMeshAgent> ();
		cat.AddComponent<Animator> ();
		cat.AddComponent<Rigidbody> ().useGravity = false;
		Box (cat, new Vector3 (1, 1, 1));
		Child (cat, "twinklePosition", new Vector3 (0, 1.5f, 0));
		NavigateAgent agent = cat.AddComponent<NavigateAgent> ();
		EngineHost.SetSerialized (agent, "agentMovementSpeed", 8f);
		EngineHost.SetSerialized (agent, "translateSpeed", 10f);
		cat.SetActive (true);

		// The MainCamera tag makes this the camera that Camera.main finds and that
		// EngineHost.ScreenPoint projects through.
		GameObject camera = Tagged ("Main Camera", "MainCamera", new Vector3 (0, 20, -10));
		camera.AddComponent<Camera> ().fieldOfView = 70;
		// SmoothFollow keeps the camera 12 behind the cat and 12 above it; the height comes from
		// the static set at the start of Main.
		SmoothFollow follow = camera.AddComponent<SmoothFollow> ();
		follow.target = cat.transform;
		follow.distance = 12;
		camera.AddComponent<CameraMovementController> ();

		List<GameObject> rats = new List<GameObject> ();
		foreach (Vector3 start in new [] { new Vector3 (-12, 0.5f, 18), new Vector3 (12, 0.5f, 22) })
		{
			GameObject rat = Tagged ("Rat" + (rats.Count + 1), "eat", start);
			Rigidbody body = rat.AddComponent<Rigidbody> ();
			body.mass = 20;
			body.drag = 10;
			body.useGravity = false;
			rat.AddComponent<Animator> ();
			Box (rat, new Vector3 (1, 1, 1));
			// The trigger starts at the rat's position, and its 3-unit box is larger than the
			// rat's 1-unit body.
			GameObject tapTrigger = Child (rat, "TapTrigger", start);
			tapTrigger.tag = "TapTrigger";
			Box (tapTrigger, new Vector3 (3, 3, 3)).isTrigger = true;
			rat.AddComponent<RatAI> ();
			rats.Add (rat);
		}

		Play (cat, hud, rats);
	}

	private static void Play (GameObject cat, HudMenuListener hud, List<GameObject> rats)
	{
		Animator catAnimator = cat.GetComponent<Animator> ();
		// Records, for each rat still present, whether its IsDeath flag was set, so that once the
		// rat is destroyed the last value tells a death from an escape.
		Dictionary<GameObject, bool> dead = new Dictionary<GameObject, bool> ();
		// Null differs from every state, so the first frame's state is always printed.
		GameManager.GameState? state = null;
		// A food value of -1 means the table has not been read yet, so the first reading is only
		// stored and each later change is reported as a bite.
		int food = -1, killed = 0;
		// Starting ten seconds in the past lets the first tap pass the 3 s and 1 s waits at once.
		float lastBite = -10, lastTap = -10;
		while (Time.time < timeLimit)
		{
			EngineHost.Step (frameTime);
			GameManager.GameState now = SingeltonBase<GameManager>.Instance.GetCurrentGameState ();
			if (now != state)
				Say ("game state " + now);
			state = now;
			if (Constants.totalFoodPerLevel != null && Constants.totalFoodPerLevel [0, 2] != food)
			{
				if (food >= 0)
				{
					Say ("the cat bites: " + Constants.totalFoodPerLevel [0, 2] + " left to eat");
					lastBite = Time.time;
				}
				food = Constants.totalFoodPerLevel [0, 2];
			}
			// Prints one line per kill, so two kills in one frame give two lines.
			for (; killed < Constants.ratKilled; killed++)
				Say ("a rat is killed (" + (killed + 1) + " in all), score " + (int)hud.score);
			foreach (GameObject rat in rats)
			{
				// A destroyed rat tests false, and Remove succeeds only the first time, so each
				// destroyed rat is reported once.
				if (rat)
					dead [rat] = rat.GetComponent<Animator> ().GetBool ("IsDeath");
				else if (dead.Remove (rat, out bool wasDead))
					Say (rat.name + (wasDead ? " is removed" : " fled into a hole"));
			}
			if (now == GameManager.GameState.LEVELCOMPLETE || now == GameManager.GameState.CRASHED)
			{
				Say ("the level ends: " + now + ", score " + (int)hud.score);
				return;
			}
			// Taps wait for the cat's Idle flag, but never more than 4 s after the last tap.
			bool catReady = catAnimator.GetBool ("Idle") || Time.time - lastTap > 4;
			if (now == GameManager.GameState.GAMEPLAY && Time.time - lastBite > 3 && Time.time - lastTap > 1 && catReady)
			{
				// Always aims at the first rat in the list that is not dead.
				GameObject rat = rats.Find (r => r && !r.GetComponent<Animator> ().GetBool ("IsDeath"));
				if (rat)
				{
					// A point behind the camera comes back as (-1, -1) and fails the bounds check
					// below.
					Vector2 point = EngineHost.ScreenPoint (rat.transform.position);
					// On a 1000 by 500 screen, a point with x below 200 and y of 400 or more falls
					// in this top-left corner and is not tapped.
					bool ignoredCorner = point.x < Screen.width * 0.2f && point.y >= Screen.height * 0.8f;
					if (point.x > 0 && point.x < Screen.width && point.y > 0 && point.y < Screen.height && !ignoredCorner)
					{
						Say ("tap at " + point + " on " + rat.name + " at " + rat.transform.position);
						EngineHost.Tap (point);
						lastTap = Time.time;
					}
				}
			}
		}
		// Reached only when 90 s pass without LEVELCOMPLETE or CRASHED.
		Say ("the time limit of " + timeLimit + " s passed in " + state + ", score " + (int)hud.score);
	}

	private static void Say (string text)
	{
		// The time is padded to six characters with two decimals, so 3.5 s prints as "  3.50 s"
		// before the text.
		Console.WriteLine (string.Format ("{0,6:F2} s  {1}", Time.time, text));
	}

	private static GameObject Tagged (string name, string tag, Vector3 position)
	{
		GameObject o = new GameObject (name) { tag = tag };
		o.transform.position = position;
		return o;
	}

	private static GameObject Child (GameObject parent, string name, Vector3 position)
	{
		GameObject child = Tagged (name, "Untagged", position);
		child.transform.parent = parent.transform;
		return child;
	}

	private static Collider Box (GameObject o, Vector3 size)
	{
		// Returns the collider so the caller can also set isTrigger, as the rats' tap triggers do.
		Collider box = o.AddComponent<Collider> ();
		box.size = size;
		return box;
	}
}
