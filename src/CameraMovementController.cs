using UnityEngine;

/// <summary>
/// On the main camera: switches the follow off for the end-of-level camera moves, and plays the attack
/// move, a brief zoom in and back.
/// </summary>
public class CameraMovementController : MonoBehaviour
{
	private const float attackZoom = 10;
	private const float attackZoomTime = 0.3f;

	public void ToggleCamera (bool isFollowing)
	{
		GetComponent<SmoothFollow> ().enabled = isFollowing;
	}

	public void AttackCameraSequence ()
	{
		GetComponent<Camera> ().fieldOfView -= attackZoom;
		Invoke ("EndAttackCameraSequence", attackZoomTime);
	}

	void EndAttackCameraSequence ()
	{
		GetComponent<Camera> ().fieldOfView += attackZoom;
	}
}
