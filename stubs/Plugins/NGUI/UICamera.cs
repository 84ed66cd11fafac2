// Stand-in for NGUI: UICamera, the camera that sends input to the UI. Its statics hold what was last
// touched or hovered; it calls onScreenResize when the screen size changes.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum EventType
	{
		World_3D,
		UI_3D,
		World_2D,
		UI_2D,
	}

	public delegate void OnScreenResize();

	public static OnScreenResize onScreenResize;

	public static GameObject hoveredObject;
	public static Camera currentCamera;
	public static RaycastHit lastHit;
	public static Vector3 lastWorldPosition = Vector3.zero;
	public static Vector2 lastTouchPosition = Vector2.zero;

	public EventType eventType = EventType.UI_3D;
	public LayerMask eventReceiverMask;

	static int mLastWidth;
	static int mLastHeight;

	protected virtual void Awake()
	{
		if (currentCamera == null) currentCamera = GetComponent<Camera>();
		mLastWidth = Screen.width;
		mLastHeight = Screen.height;
	}

	protected virtual void Update()
	{
		if (Screen.width != mLastWidth || Screen.height != mLastHeight)
		{
			mLastWidth = Screen.width;
			mLastHeight = Screen.height;
			if (onScreenResize != null) onScreenResize();
		}
	}
}
