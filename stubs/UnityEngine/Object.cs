// Stand-in for the Unity engine (not Unity): Object, GameObject, Component, Behaviour and MonoBehaviour,
// with only the members that the game's scripts call. Scenes are built in code and run by EngineHost.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		/// <summary>
		/// A destroyed object equals null and tests false, as in Unity.
		/// </summary>
		public static bool operator == (Object a, Object b)
		{
			bool aIsNull = !a;
			bool bIsNull = !b;
			return aIsNull || bIsNull ? aIsNull && bIsNull : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool (Object obj)
		{
			return !ReferenceEquals (obj, null) && !obj.destroyed;
		}

		public override bool Equals (object other)
		{
			return ReferenceEquals (this, other);
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		public override string ToString ()
		{
			return name + " (" + GetType ().FullName + ")";
		}

		public static void Destroy (Object obj, float t = 0f)
		{
			if (obj)
				EngineHost.ScheduleDestroy (obj, t);
		}

		/// <summary>
		/// The cast to GameObject makes a component passed here throw an InvalidCastException.
		/// Unity's Instantiate also accepts a component and returns its copy.
		/// </summary>
		public static Object Instantiate (Object original)
		{
			Transform from = ((GameObject)original).transform;
			return Instantiate (original, from.position, from.rotation);
		}

		/// <summary>
		/// Copies the object with its components and children into the scene, named "name(Clone)".
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			if (!original)
				throw new ArgumentException ("The Object you want to instantiate is null.");
			GameObject copy = ((GameObject)original).Copy (null);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.AwakeAll ();
			return copy;
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			return EngineHost.ActiveObjects ().SelectMany (o => o.components).OfType<T> ().FirstOrDefault ();
		}

		/// <summary>
		/// The stand-in plays one scene at a time and loads no other, so there is nothing to keep it from.
		/// </summary>
		public static void DontDestroyOnLoad (Object target)
		{
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		private bool active = true;

		public string tag = "Untagged";
		public int layer;

		public GameObject (string name) : this (name, true)
		{
		}

		/// <summary>
		/// A template outside the scene (a loaded resource) has inScene false.
		/// </summary>
		internal GameObject (string name, bool inScene)
		{
			this.name = name;
			Attach (new Transform ());
			if (inScene)
				EngineHost.objects.Add (this);
		}

		public Transform transform
		{
			get { return (Transform)components [0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		internal bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only Awake runs on activation here. Unity also calls OnEnable when an object is
		/// activated and OnDisable when it is deactivated, and this stub does neither.
		/// </summary>
		public void SetActive (bool value)
		{
			active = value;
			if (value)
				AwakeAll ();
		}

		internal void AwakeAll ()
		{
			foreach (MonoBehaviour script in GetComponentsInChildren<MonoBehaviour> ())
			{
				if (script.gameObject.activeInHierarchy)
					script.DoAwake ();
			}
		}

		private void Attach (Component component)
		{
			component.gameObject = this;
			components.Add (component);
		}

		/// <summary>
		/// Awake runs at once, or when an inactive object is first activated, as in Unity.
		/// </summary>
		public T AddComponent<T> () where T : Component
		{
			T component = Activator.CreateInstance<T> ();
			Attach (component);
			if (component is MonoBehaviour script && activeInHierarchy)
				script.DoAwake ();
			return component;
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T[] GetComponents<T> ()
		{
			return components.OfType<T> ().ToArray ();
		}

		public T GetComponentInChildren<T> ()
		{
			return GetComponentsInChildren<T> ().FirstOrDefault ();
		}

		/// <summary>
		/// Its own components first, then its children's, depth first in order.
		/// </summary>
		public T[] GetComponentsInChildren<T> ()
		{
			// Inactive children and their components are included here. Unity's
			// GetComponentsInChildren<T>() without includeInactive leaves out components on
			// inactive objects.
			return components.OfType<T> ().Concat (transform.children.SelectMany (c => c.gameObject.GetComponentsInChildren<T> ())).ToArray ();
		}

		public bool CompareTag (string tag)
		{
			return this.tag == tag;
		}

		/// <summary>
		/// Calls the method on every script of the object; with none to receive it, logs and goes on.
		/// </summary>
		public void SendMessage (string methodName, object value = null)
		{
			if (!Deliver (methodName, value))
				Debug.Log ("SendMessage " + methodName + " has no receiver!");
		}

		internal bool Deliver (string methodName, object value)
		{
			bool received = false;
			foreach (MonoBehaviour script in GetComponents<MonoBehaviour> ())
				received |= script.Call (methodName, value);
			return received;
		}

		/// <summary>
		/// Matches the whole name only. Unity's GameObject.Find also reads a name containing '/' as
		/// a path through the hierarchy.
		/// </summary>
		public static GameObject Find (string name)
		{
			return EngineHost.ActiveObjects ().FirstOrDefault (o => o.name == name);
		}

		public static GameObject FindWithTag (string tag)
		{
			return FindGameObjectsWithTag (tag).FirstOrDefault ();
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			return FindWithTag (tag);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return EngineHost.ActiveObjects ().Where (o => o.tag == tag).ToArray ();
		}

		internal GameObject Copy (Transform parent)
		{
			GameObject copy = new GameObject (name, true) { tag = tag, layer = layer, active = active };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			foreach (Component component in components.Skip (1))
			{
				// MemberwiseClone is shallow, so a field that refers to an object inside the
				// copied hierarchy still points at the original. Unity's Instantiate points such
				// references at the copies.
				Component clone = component.Clone ();
				copy.Attach (clone);
			}
			foreach (Transform child in transform.children.ToArray ())
				child.gameObject.Copy (copy.transform);
			return copy;
		}

		/// <summary>
		/// No OnDestroy or OnDisable is called on the scripts here, unlike Unity.
		/// </summary>
		internal void DestroyNow ()
		{
			foreach (Transform child in transform.children.ToArray ())
				child.gameObject.DestroyNow ();
			foreach (Component component in components)
				component.destroyed = true;
			destroyed = true;
			transform.parent = null;
			EngineHost.objects.Remove (this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public string tag
		{
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		public T[] GetComponents<T> ()
		{
			return gameObject.GetComponents<T> ();
		}

		public T GetComponentInChildren<T> ()
		{
			return gameObject.GetComponentInChildren<T> ();
		}

		public T[] GetComponentsInChildren<T> ()
		{
			return gameObject.GetComponentsInChildren<T> ();
		}

		public bool CompareTag (string tag)
		{
			return gameObject.CompareTag (tag);
		}

		public void SendMessage (string methodName, object value = null)
		{
			gameObject.SendMessage (methodName, value);
		}

		internal virtual Component Clone ()
		{
			Component clone = (Component)MemberwiseClone ();
			clone.destroyed = false;
			return clone;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		internal bool awoken;
		internal bool started;

		internal bool isLive
		{
			get { return !destroyed && enabled && awoken && gameObject.activeInHierarchy; }
		}

		public void Invoke (string methodName, float time)
		{
			EngineHost.invokes.Add (new EngineHost.Invocation { target = this, methodName = methodName, due = Time.time + time });
		}

		public void CancelInvoke ()
		{
			EngineHost.invokes.RemoveAll (i => i.target == this);
		}

		public void CancelInvoke (string methodName)
		{
			EngineHost.invokes.RemoveAll (i => i.target == this && i.methodName == methodName);
		}

		internal void DoAwake ()
		{
			if (awoken)
				return;
			awoken = true;
			Call ("Awake", null);
		}

		/// <summary>
		/// Calls the named method, private ones too, matching the name case-sensitively; false when the
		/// script has no such method.
		/// </summary>
		internal bool Call (string methodName, object value)
		{
			MethodInfo method;
			if (!methods.TryGetValue ((GetType (), methodName), out method))
			{
				for (Type type = GetType (); method == null && type != null; type = type.BaseType)
					method = type.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault (m => m.Name == methodName && m.GetParameters ().Length <= 1);
				methods [(GetType (), methodName)] = method;
			}
			if (method == null)
				return false;
			method.Invoke (this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters ().Length == 1 ? new [] { value } : null, null);
			return true;
		}

		internal override Component Clone ()
		{
			MonoBehaviour clone = (MonoBehaviour)base.Clone ();
			clone.awoken = false;
			clone.started = false;
			return clone;
		}
	}
}
