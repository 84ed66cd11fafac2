// Stand-in for NGUI: UIScrollView, moves the content of its clipped panel. The content is the
// widgets under it (less those with a content-ignore mark); scroll bars set and show the position.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
	}

	public enum ShowCondition
	{
		Always,
		OnlyIfNeeded,
		WhenDragging,
	}

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	public bool disableDragIfFits = false;
	// Game's addition: measure the view without leaving out the panel's soft edges.
	public bool ignoreSoftnessRegion = false;
	public float momentumAmount = 35f;
	public Vector3 currentMomentum = Vector3.zero;
	public OnDragNotification onDragFinished;

	// The bars that show and set the position, as the prefab sets them.
	public UIScrollBar horizontalScrollBar;
	public UIScrollBar verticalScrollBar;

	UIPanel mPanel;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	public bool canMoveHorizontally { get { return movement == Movement.Horizontal; } }

	public bool canMoveVertically { get { return movement == Movement.Vertical; } }

	// Whether the content is wider than the view, so it has somewhere to move.
	public bool shouldMoveHorizontally
	{
		get
		{
			Rect b;
			return ContentBounds(out b) && b.width > ViewSize().x;
		}
	}

	public bool shouldMoveVertically
	{
		get
		{
			Rect b;
			return ContentBounds(out b) && b.height > ViewSize().y;
		}
	}

	protected virtual void Start()
	{
		if (horizontalScrollBar != null) horizontalScrollBar.onChange.Add(new EventDelegate(OnScrollBar));
		if (verticalScrollBar != null) verticalScrollBar.onChange.Add(new EventDelegate(OnScrollBar));
	}

	// Moves the content to the place the scroll bars show (0 = left/top, 1 = right/bottom).
	public void OnScrollBar()
	{
		UIPanel p = panel;
		Rect b;
		if (p == null || !ContentBounds(out b)) return;
		Vector2 view = ViewSize();
		Vector4 cr = p.finalClipRegion;
		Vector2 center = new Vector2(cr.x, cr.y);
		if (horizontalScrollBar != null && canMoveHorizontally)
		{
			float range = Mathf.Max(0f, b.width - view.x);
			center.x = b.xMin + view.x * 0.5f + range * horizontalScrollBar.value;
		}
		if (verticalScrollBar != null && canMoveVertically)
		{
			float range = Mathf.Max(0f, b.height - view.y);
			center.y = b.yMax - view.y * 0.5f - range * verticalScrollBar.value;
		}
		MoveRelative(new Vector2(center.x - cr.x, center.y - cr.y));
	}

	// Shows the content's current place on the scroll bars, without moving the content.
	public void UpdatePosition()
	{
		UIPanel p = panel;
		Rect b;
		if (p == null || !ContentBounds(out b)) return;
		Vector2 view = ViewSize();
		Vector4 cr = p.finalClipRegion;
		if (horizontalScrollBar != null)
		{
			float range = b.width - view.x;
			horizontalScrollBar.SetValueNotCallBack(range > 0f ? (cr.x - view.x * 0.5f - b.xMin) / range : 0f);
		}
		if (verticalScrollBar != null)
		{
			float range = b.height - view.y;
			verticalScrollBar.SetValueNotCallBack(range > 0f ? (b.yMax - cr.y - view.y * 0.5f) / range : 0f);
		}
	}

	// Moves the panel by -offset and its clip region by +offset, so the content slides under the view.
	void MoveRelative(Vector2 offset)
	{
		UIPanel p = panel;
		Transform t = p.cachedTransform;
		t.localPosition = t.localPosition - new Vector3(offset.x, offset.y, 0f);
		p.clipOffset = p.clipOffset + offset;
	}

	// The visible size, less the soft edges unless they are ignored.
	Vector2 ViewSize()
	{
		UIPanel p = panel;
		if (p == null) return Vector2.zero;
		Vector4 cr = p.finalClipRegion;
		Vector2 size = new Vector2(cr.z, cr.w);
		if (!ignoreSoftnessRegion && p.hasClipping) size -= p.clipSoftness * 2f;
		return size;
	}

	// The rectangle, in the panel's space, that holds the widgets under this object.
	bool ContentBounds(out Rect bounds)
	{
		bounds = new Rect();
		UIPanel p = panel;
		if (p == null) return false;
		Transform root = p.cachedTransform;
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
		bool any = false;
		float xMin = 0f, yMin = 0f, xMax = 0f, yMax = 0f;
		for (int i = 0; i < widgets.Length; ++i)
		{
			if (NGUIMath.IsContentIgnored(widgets[i].transform, root)) continue;
			Vector3[] corners = widgets[i].worldCorners;
			for (int c = 0; c < 4; ++c)
			{
				Vector3 v = root.InverseTransformPoint(corners[c]);
				if (!any)
				{
					xMin = xMax = v.x;
					yMin = yMax = v.y;
					any = true;
				}
				else
				{
					xMin = Mathf.Min(xMin, v.x);
					xMax = Mathf.Max(xMax, v.x);
					yMin = Mathf.Min(yMin, v.y);
					yMax = Mathf.Max(yMax, v.y);
				}
			}
		}
		if (any) bounds = Rect.MinMaxRect(xMin, yMin, xMax, yMax);
		return any;
	}
}
