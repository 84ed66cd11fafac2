// Stand-in for NGUI: NGUIMath, the layout helpers (pivot offsets; the game's content-ignore marks).
using System.Runtime.CompilerServices;
using UnityEngine;

public static class NGUIMath
{
	sealed class IgnoreMark
	{
		public bool includeChildren;
	}

	static readonly ConditionalWeakTable<GameObject, IgnoreMark> mIgnoreMarks = new ConditionalWeakTable<GameObject, IgnoreMark>();

	// Game's addition: leaves the object (and, with includeChildren, everything under it) out when a
	// scroll view measures its content.
	public static void AddContentIgnoreMark(GameObject go, bool includeChildren)
	{
		if (go == null) return;
		mIgnoreMarks.AddOrUpdate(go, new IgnoreMark { includeChildren = includeChildren });
	}

	// Whether a content-ignore mark covers t: on t itself, or with children on one of its parents below root.
	internal static bool IsContentIgnored(Transform t, Transform root)
	{
		IgnoreMark mark;
		if (mIgnoreMarks.TryGetValue(t.gameObject, out mark)) return true;
		for (Transform p = t.parent; p != null && p != root; p = p.parent)
		{
			if (mIgnoreMarks.TryGetValue(p.gameObject, out mark) && mark.includeChildren) return true;
		}
		return false;
	}

	// Where the pivot sits in the rectangle: (0,0) bottom-left to (1,1) top-right.
	internal static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		Vector2 v = Vector2.zero;
		if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
		if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
		return v;
	}
}
