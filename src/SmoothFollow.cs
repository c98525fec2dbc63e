using UnityEngine;

/// <summary>
/// On the main camera: follows the target from distance behind it, at height above it, looking at it.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 10;
	public static float height = 5;

	void LateUpdate ()
	{
		if (!target)
			return;
		transform.position = target.position - target.forward * distance + Vector3.up * height;
		transform.LookAt (target);
	}
}
