// Stand-in for the Unity engine (not Unity): Transform, with a parent and children; a child moves and
// turns with its parent. There is no scale.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform> ();
		internal Vector3 localPosition;
		internal Quaternion localRotation = Quaternion.identity;
		private Transform parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 keptPosition = position;
				Quaternion keptRotation = rotation;
				if (!ReferenceEquals (parentTransform, null))
					parentTransform.children.Remove (this);
				parentTransform = value;
				if (!ReferenceEquals (value, null))
					value.children.Add (this);
				position = keptPosition;
				rotation = keptRotation;
			}
		}

		public Vector3 position
		{
			get { return ReferenceEquals (parentTransform, null) ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = ReferenceEquals (parentTransform, null) ? value : Quaternion.Inverse (parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals (parentTransform, null) ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = ReferenceEquals (parentTransform, null) ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		/// <summary>
		/// An out-of-range index throws ArgumentOutOfRangeException from the list here, where Unity
		/// throws a UnityException.
		/// </summary>
		public Transform GetChild (int index)
		{
			return children [index];
		}

		public Transform FindChild (string name)
		{
			return children.FirstOrDefault (c => c.name == name);
		}

		/// <summary>
		/// Moves along the transform's own axes.
		/// </summary>
		public void Translate (Vector3 translation)
		{
			position += rotation * translation;
		}

		/// <summary>
		/// Turns by Euler angles about the transform's own axes.
		/// </summary>
		public void Rotate (Vector3 eulers)
		{
			localRotation = localRotation * Quaternion.Euler (eulers);
		}

		public void Rotate (float xAngle, float yAngle, float zAngle)
		{
			Rotate (new Vector3 (xAngle, yAngle, zAngle));
		}

		public void LookAt (Transform target)
		{
			Vector3 direction = target.position - position;
			if (direction.magnitude > 0)
				rotation = Quaternion.LookRotation (direction);
		}

		public void RotateAround (Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis (angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		public Vector3 InverseTransformPoint (Vector3 point)
		{
			return Quaternion.Inverse (rotation) * (point - position);
		}
	}
}
