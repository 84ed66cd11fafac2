// Stand-in for NGUI: UIDragScrollView, put on a collider to name the scroll view that dragging it moves.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	// The scroll view; when not set, the first one found on the parents at start.
	public UIScrollView scrollView;

	protected virtual void Start()
	{
		if (scrollView == null && transform.parent != null) scrollView = NGUITools.FindInParents<UIScrollView>(transform.parent.gameObject);
	}
}
