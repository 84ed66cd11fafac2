/*
 * Holds a joystick's name and axis; Axis2Angle measures direction from +Y toward +X, so (1, 0)
 * gives 90 degrees.
 */
using UnityEngine;

public class DlgJoystickParam
{
	public string joystickName;

	public Vector2 joystickAxis;

	public DlgJoystick joystick;

	public float Axis2Angle(bool inDegree = true)
	{
		float angle = Mathf.Atan2(this.joystickAxis.x, this.joystickAxis.y);
		if (inDegree)
		{
			return angle * 57.29578f;
		}
		return angle;
	}
}
