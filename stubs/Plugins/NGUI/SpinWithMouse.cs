// Stand-in for NGUI: SpinWithMouse (one of its example scripts), turns its target about the vertical axis as
// the object is dragged.
using UnityEngine;

public class SpinWithMouse : MonoBehaviour
{
	// What turns; this object when not set.
	public Transform target;
	public float speed = 1f;

	// Drag message: turns by the horizontal drag.
	protected virtual void OnDrag(Vector2 delta)
	{
		Transform t = target != null ? target : transform;
		t.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * t.localRotation;
	}
}
