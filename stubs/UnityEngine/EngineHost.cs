// Stand-in for the Unity engine (not Unity): the host's part, for the example and the tests. It holds the
// scene, advances frames in Unity's order and sets the input, platform and screen of the frames to come.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal struct Invocation
		{
			public MonoBehaviour target;
			public string methodName;
			public float due;
		}

		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Invocation> invokes = new List<Invocation> ();
		private static readonly List<(Object target, float due)> destroys = new List<(Object, float)> ();
		private static bool tapPending;
		private static bool wasHeld;

		/// <summary>
		/// Set once a script has called Application.Quit.
		/// </summary>
		public static bool hasQuit { get; internal set; }

		internal static IEnumerable<GameObject> ActiveObjects ()
		{
			return objects.Where (o => o.activeInHierarchy).ToList ();
		}

		internal static void ScheduleDestroy (Object target, float delay)
		{
			destroys.Add ((target, Time.time + delay));
		}

		/// <summary>
		/// One frame: Start for scripts not yet started, FixedUpdate and physics (unless the frame has
		/// no physics step), Update, due Invokes, LateUpdate, due Destroys.
		/// </summary>
		public static void Step (float deltaTime, bool physicsStep = true)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Input.buttonDown = tapPending || (Input.buttonHeld && !wasHeld);
			wasHeld = Input.buttonHeld;
			tapPending = false;
			foreach (MonoBehaviour script in Scripts ().Where (s => !s.started))
			{
				if (script.isLive)
				{
					script.started = true;
					script.Call ("Start", null);
				}
			}
			if (physicsStep)
			{
				Send ("FixedUpdate");
				Physics.Step (deltaTime);
			}
			Send ("Update");
			foreach (Invocation due in invokes.Where (i => i.due <= Time.time).OrderBy (i => i.due).ToList ())
			{
				invokes.Remove (due);
				if (due.target && !due.target.Call (due.methodName, null))
					Debug.Log ("Trying to Invoke method: " + due.methodName + " couldn't be called.");
			}
			Send ("LateUpdate");
			foreach (var due in destroys.Where (d => d.due <= Time.time).ToList ())
			{
				destroys.Remove (due);
				if (due.target is GameObject gameObject)
					gameObject.DestroyNow ();
				else if (due.target is Component component && !(component is Transform))
				{
					component.gameObject.components.Remove (component);
					component.destroyed = true;
				}
			}
		}

		private static List<MonoBehaviour> Scripts ()
		{
			return ActiveObjects ().SelectMany (o => o.GetComponents<MonoBehaviour> ()).ToList ();
		}

		private static void Send (string message)
		{
			foreach (MonoBehaviour script in Scripts ())
			{
				if (script.isLive && script.started)
					script.Call (message, null);
			}
		}

		/// <summary>
		/// A tap at a screen point (pixels, from the bottom left), down in the next frame only.
		/// </summary>
		public static void Tap (Vector2 screenPoint)
		{
			Input.mousePosition = screenPoint;
			tapPending = true;
		}

		/// <summary>
		/// The button held at a screen point from the next frame on; down in the first frame it is held.
		/// </summary>
		public static void Hold (Vector2 screenPoint)
		{
			Input.mousePosition = screenPoint;
			Input.buttonHeld = true;
		}

		public static void Release ()
		{
			Input.buttonHeld = false;
		}

		public static void SetAxis (string axisName, float value)
		{
			Input.axes [axisName] = value;
		}

		public static void SetAcceleration (Vector3 acceleration)
		{
			Input.acceleration = acceleration;
		}

		public static void SetPlatform (RuntimePlatform platform)
		{
			Application.platform = platform;
		}

		public static void SetScreen (int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		/// <summary>
		/// Where the main camera shows a point, in pixels from the bottom left; (-1, -1) behind it.
		/// </summary>
		public static Vector2 ScreenPoint (Vector3 worldPoint)
		{
			Camera camera = Camera.main;
			Vector3 local = Quaternion.Inverse (camera.transform.rotation) * (worldPoint - camera.transform.position);
			if (local.z <= 0)
				return new Vector2 (-1, -1);
			float tan = Mathf.Tan (camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = (float)Screen.width / Screen.height;
			return new Vector2 ((local.x / local.z / (tan * aspect) + 1) * 0.5f * Screen.width, (local.y / local.z / tan + 1) * 0.5f * Screen.height);
		}

		/// <summary>
		/// Sets a field as the scene file would before Awake, private [SerializeField] ones included.
		/// </summary>
		public static void SetSerialized (Component target, string fieldName, object value)
		{
			target.GetType ().GetField (fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue (target, value);
		}

		/// <summary>
		/// Empties the scene and its pending Invokes and Destroys, resets time and input, and with
		/// clearPrefs the saved PlayerPrefs too (a fresh device).
		/// </summary>
		public static void ClearScene (bool clearPrefs = false)
		{
			foreach (GameObject o in objects.ToList ())
				o.DestroyNow ();
			invokes.Clear ();
			destroys.Clear ();
			Physics.Clear ();
			Time.time = 0;
			Time.deltaTime = 0;
			tapPending = wasHeld = false;
			Input.buttonDown = Input.buttonHeld = false;
			Input.axes.Clear ();
			Input.acceleration = Vector3.zero;
			hasQuit = false;
			if (clearPrefs)
				PlayerPrefs.values.Clear ();
		}
	}
}
