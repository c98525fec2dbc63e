using UnityEngine;

/// <summary>
/// On the object tagged Joystick: position runs from -1 to 1 on each axis as a touch is dragged away from
/// where it began, a radius to full deflection; zero when released or while enableJoyStick is off.
/// </summary>
public class EasyMobileJoystick : MonoBehaviour
{
	public Vector2 position;
	public bool enableJoyStick = true;
	public float radius = 100;
	private Vector2 touchStart;

	/// <summary>
	/// Set once a tap has woken the joystick.
	/// </summary>
	public bool isJoyStickAlive
	{
		get { return Constants.joystickAlive; }
	}

	void Update ()
	{
		if (Input.GetMouseButtonDown (0))
		{
			touchStart = Input.mousePosition;
		}
		if (!enableJoyStick || !Input.GetMouseButton (0))
		{
			position = Vector2.zero;
			return;
		}
		Vector2 drag = ((Vector2)Input.mousePosition - touchStart) / radius;
		position = new Vector2 (Mathf.Clamp (drag.x, -1, 1), Mathf.Clamp (drag.y, -1, 1));
	}
}
