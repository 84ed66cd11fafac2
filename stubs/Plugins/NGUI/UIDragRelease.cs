// Stand-in for NGUI: UIDragRelease (the game's own control), tells which way the player dragged its
// object when the press is released.
using UnityEngine;

public class UIDragRelease : MonoBehaviour
{
	public enum Direction
	{
		Left,
		Right,
	}

	public delegate void OnDragRelease(Direction dir);

	public OnDragRelease _callback;
	// The horizontal drag, in pixels, that counts as a swipe.
	public float threshold = 50f;

	float mDragX;

	// Press message: a press starts a drag, its release reports the direction.
	protected virtual void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			mDragX = 0f;
			return;
		}
		if (_callback != null && Mathf.Abs(mDragX) >= threshold) _callback(mDragX < 0f ? Direction.Left : Direction.Right);
		mDragX = 0f;
	}

	// Drag message: adds up the horizontal movement.
	protected virtual void OnDrag(Vector2 delta)
	{
		mDragX += delta.x;
	}
}
