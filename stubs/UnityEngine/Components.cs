// Stand-in for the Unity engine (not Unity): the camera, animator, navigation agent and particle system
// that the scripts drive. Nothing is drawn or animated: each keeps the state that the scripts set and read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>
		/// The enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get { return EngineHost.ActiveObjects ().Where (o => o.tag == "MainCamera").SelectMany (o => o.GetComponents<Camera> ()).FirstOrDefault (c => c.enabled); }
		}

		/// <summary>
		/// A perspective ray from the camera through the screen point (pixels, from the bottom left).
		/// </summary>
		public Ray ScreenPointToRay (Vector3 position)
		{
			float tan = Mathf.Tan (fieldOfView * 0.5f * Mathf.Deg2Rad);
			float aspect = (float)Screen.width / Screen.height;
			Vector3 direction = new Vector3 ((2 * position.x / Screen.width - 1) * tan * aspect, (2 * position.y / Screen.height - 1) * tan, 1);
			return new Ray (transform.position, transform.rotation * direction);
		}
	}

	/// <summary>
	/// One store of parameters; a trigger stays set, since there are no transitions to use it up.
	/// </summary>
	public class Animator : Behaviour
	{
		private readonly Dictionary<int, bool> parameters = new Dictionary<int, bool> ();

		public static int StringToHash (string name)
		{
			unchecked
			{
				int hash = (int)2166136261;
				foreach (char c in name)
					hash = (hash ^ c) * 16777619;
				return hash;
			}
		}

		public void SetBool (int id, bool value)
		{
			parameters [id] = value;
		}

		public void SetBool (string name, bool value)
		{
			SetBool (StringToHash (name), value);
		}

		public bool GetBool (int id)
		{
			return parameters.TryGetValue (id, out bool value) && value;
		}

		public bool GetBool (string name)
		{
			return GetBool (StringToHash (name));
		}

		public void SetTrigger (int id)
		{
			SetBool (id, true);
		}

		public void SetTrigger (string name)
		{
			SetTrigger (StringToHash (name));
		}
	}

	/// <summary>
	/// Moves its object straight to the destination over the ground at its speed, facing the way it goes
	/// (there is no navmesh).
	/// </summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		private Vector3 destination;
		private bool hasPath;
		private bool isStopped;

		public bool SetDestination (Vector3 target)
		{
			destination = target;
			hasPath = true;
			return true;
		}

		public void Stop ()
		{
			isStopped = true;
		}

		public void Resume ()
		{
			isStopped = false;
		}

		internal void Move (float dt)
		{
			if (!enabled || isStopped || !hasPath)
				return;
			Vector3 way = destination - transform.position;
			way.y = 0;
			float left = way.magnitude;
			if (left > 0)
				transform.rotation = Quaternion.LookRotation (way);
			if (left <= speed * dt)
			{
				transform.position = new Vector3 (destination.x, transform.position.y, destination.z);
				hasPath = false;
			}
			else
				transform.position += way / left * speed * dt;
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play ()
		{
			isPlaying = true;
		}

		public void Stop ()
		{
			isPlaying = false;
		}
	}
}
