// Stand-in for the EasyTouch joystick kit (EasyJoystick, MovingJoystick, EasyButton). The host sets
// the stick; each frame the joystick raises the move events from it, as a thumb on the screen would.
using UnityEngine;

public class MovingJoystick
{
	public Vector2 joystickValue;

	/// <summary>The stick's angle clockwise from up: 90 is right.</summary>
	public float Axis2Angle(bool inDegree)
	{
		float angle = Mathf.Atan2(joystickValue.x, joystickValue.y);
		return inDegree ? angle * Mathf.Rad2Deg : angle;
	}
}

public class EasyJoystick : MonoBehaviour
{
	public delegate void JoystickMoveHandler(MovingJoystick move);
	public static event JoystickMoveHandler On_JoystickMove;
	public static event JoystickMoveHandler On_JoystickMoveEnd;
	public static bool resetJoy;
	public static bool isJoySizeChanged;

	/// <summary>Where the host holds the stick, each axis from -1 to 1.</summary>
	public Vector2 stick;
	bool moving;

	internal static void Restart() { On_JoystickMove = On_JoystickMoveEnd = null; resetJoy = isJoySizeChanged = false; }

	void Update()
	{
		if (resetJoy) { stick = Vector2.zero; resetJoy = false; }
		isJoySizeChanged = false;
		var move = new MovingJoystick { joystickValue = stick };
		if (stick.x != 0 || stick.y != 0) { moving = true; On_JoystickMove?.Invoke(move); }
		else if (moving) { moving = false; On_JoystickMoveEnd?.Invoke(move); }
	}
}

public class EasyButton : MonoBehaviour
{
	public delegate void ButtonUpHandler(string buttonName);
	public static event ButtonUpHandler On_ButtonUp;
}
