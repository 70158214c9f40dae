/*
 * Steers the ship from EasyJoystick events while the component is enabled. Each move event turns
 * the ship about Z to the stick's angle and pushes it along its local up axis, with force scaled
 * by how far the stick is deflected.
 */
using UnityEngine;

public class CircleControls : MonoBehaviour 
{
    private Transform ship;


    /// <summary>
    /// Handlers are added in OnEnable and removed in OnDisable. A disabled or destroyed object is
    /// left off the static events.
    /// </summary>
    void OnEnable()
    {
        EasyJoystick.On_JoystickMove += On_JoystickMove;
        EasyJoystick.On_JoystickMoveEnd += On_JoystickMoveEnd;

    }

    void OnDisable()
    {
        EasyJoystick.On_JoystickMove -= On_JoystickMove;
        EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
    }

    void Start()
    {
        ship = transform;
    }

    void On_JoystickMove(MovingJoystick move)
    {
        float joyPositionAngle = move.Axis2Angle(true);
  
        // The angle is negated, which matches the stick's angle to the ship's Z rotation.
        ship.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -joyPositionAngle));

        // Force is the stick magnitude times deltaTime, so a full deflection gives a smaller push
        // per frame at higher frame rates.
        ship.GetComponent<Rigidbody>().AddRelativeForce(Vector3.up * move.joystickValue.magnitude * Time.deltaTime);
    }

    void On_JoystickMoveEnd(MovingJoystick move)
    {
    }

    void On_ButtonUp(string buttonName)
    {
    }

}
