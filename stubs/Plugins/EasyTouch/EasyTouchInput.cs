// Stand-in for EasyTouch's EasyTouchInput: the finger that the joystick holds (-1: none).
public class EasyTouchInput
{
	public static int JoystickFingerIndex = -1;
}
