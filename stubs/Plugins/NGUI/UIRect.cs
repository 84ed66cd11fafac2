// Stand-in for NGUI: UIRect, the base of widgets and panels.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public GameObject cachedGameObject { get { return gameObject; } }

	public Transform cachedTransform { get { return transform; } }

	// The nearest rectangle on the parents of this object.
	public UIRect parent
	{
		get { return transform.parent != null ? NGUITools.FindInParents<UIRect>(transform.parent.gameObject) : null; }
	}

	public abstract float alpha { get; set; }

	// Bottom-left, top-left, top-right, bottom-right, in world space.
	public abstract Vector3[] worldCorners { get; }
}
