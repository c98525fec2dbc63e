// Stand-in for the Unity engine (not Unity): time, input, screen, application, log, resources and
// player prefs. EngineHost sets time, input, screen and platform; nothing is kept past the run.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor,
		OSXPlayer,
		WindowsPlayer,
		WindowsEditor,
		IPhonePlayer,
		Android,
		LinuxPlayer
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	public class Texture : Object
	{
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Input
	{
		internal static bool buttonDown;
		internal static bool buttonHeld;
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();

		public static Vector3 mousePosition { get; internal set; }
		public static Vector3 acceleration { get; internal set; }

		public static bool GetMouseButtonDown (int button)
		{
			return button == 0 && buttonDown;
		}

		public static bool GetMouseButton (int button)
		{
			return button == 0 && (buttonDown || buttonHeld);
		}

		public static float GetAxis (string axisName)
		{
			return axes.TryGetValue (axisName, out float value) ? value : 0;
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;

		public static void Quit ()
		{
			Debug.Log ("Application.Quit");
			EngineHost.hasQuit = true;
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	/// <summary>
	/// Loads the files under Resources/ beside the assembly; each stands for a prefab, given back as a
	/// template GameObject, outside the scene, named after it.
	/// </summary>
	public static class Resources
	{
		private static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject> ();

		public static Object Load (string path)
		{
			if (!loaded.TryGetValue (path, out GameObject template))
			{
				string folder = Path.Combine (AppContext.BaseDirectory, "Resources", Path.GetDirectoryName (path));
				if (Directory.Exists (folder) && Directory.GetFiles (folder, Path.GetFileName (path) + ".*").Length > 0)
					template = new GameObject (Path.GetFileName (path), false);
				loaded [path] = template;
			}
			return template;
		}

		/// <summary>
		/// The stand-in holds no asset memory to free.
		/// </summary>
		public static void UnloadUnusedAssets ()
		{
		}
	}

	/// <summary>
	/// Kept in memory for the run: the device's storage isn't rebuilt.
	/// </summary>
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> values = new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue = 0)
		{
			return values.TryGetValue (key, out int value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			values [key] = value;
		}

		public static void Save ()
		{
		}
	}
}
