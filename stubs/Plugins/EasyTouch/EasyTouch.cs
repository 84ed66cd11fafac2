// Stand-in for EasyTouch (the touch and gesture plug-in): the component with its static gesture
// events and the NGUI settings the game gives it. There is no touch screen here, so nothing reads
// fingers and no event is raised by this component.
using System.Collections.Generic;
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
	public delegate void GestureHandler(Gesture gesture);

	public static event GestureHandler On_Cancel;
	public static event GestureHandler On_TouchStart;
	public static event GestureHandler On_TouchDown;
	public static event GestureHandler On_TouchUp;
	public static event GestureHandler On_SimpleTap;
	public static event GestureHandler On_DoubleTap;
	public static event GestureHandler On_LongTapStart;
	public static event GestureHandler On_LongTap;
	public static event GestureHandler On_LongTapEnd;
	public static event GestureHandler On_DragStart;
	public static event GestureHandler On_Drag;
	public static event GestureHandler On_DragEnd;
	public static event GestureHandler On_SwipeStart;
	public static event GestureHandler On_Swipe;
	public static event GestureHandler On_SwipeEnd;
	public static event GestureHandler On_PinchIn;
	public static event GestureHandler On_PinchOut;
	public static event GestureHandler On_PinchEnd;
	public static event GestureHandler On_SwipeStart2Fingers;
	public static event GestureHandler On_Swipe2Fingers;
	public static event GestureHandler On_SwipeEnd2Fingers;
	public static event GestureHandler On_JoystickTouchStart;
	public static event GestureHandler On_JoystickTouchDown;
	public static event GestureHandler On_JoystickTouchUp;
	public static event GestureHandler On_JoystickSimpleTap;
	public static event GestureHandler On_JoystickDoubleTap;

	private static bool msEnabled = true;

	/// <summary>Whether a touch over an NGUI widget counts as on the UI (Gesture.isHoverOnNGUI).</summary>
	public bool enabledNGuiMode;

	/// <summary>The layers of the NGUI widgets.</summary>
	public LayerMask nGUILayers;

	/// <summary>The cameras that draw the NGUI widgets.</summary>
	public List<Camera> nGUICameras = new List<Camera>();

	/// <summary>Turns gesture recognition on or off for every EasyTouch.</summary>
	public static void SetEnabled(bool enable)
	{
		msEnabled = enable;
	}
}
