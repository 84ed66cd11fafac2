// Stand-in for NGUI: UIPanel, a group of widgets drawn together, with a depth, an alpha and an
// optional clip region (baseClipRegion: centre x/y, width/height; moved by clipOffset).
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
	// The enabled panels.
	static readonly List<UIPanel> mList = new List<UIPanel>();

	const int FirstRenderQueue = 3000;

	float mAlpha = 1f;
	int mDepth = 0;
	Vector2 mClipOffset = Vector2.zero;
	Vector4 mClipRange = Vector4.zero;
	Vector2 mClipSoftness = new Vector2(4f, 4f);
	bool mWidgetsAreStatic = false;
	bool mUpdatePanel = true;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	// Panels draw in depth order, each after those below it.
	public int startingRenderQueue
	{
		get
		{
			int rank = 0;
			for (int i = 0; i < mList.Count; ++i)
			{
				if (mList[i] != this && mList[i].mDepth < mDepth) ++rank;
			}
			return FirstRenderQueue + rank;
		}
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public Vector2 clipSoftness
	{
		get { return mClipSoftness; }
		set { mClipSoftness = value; }
	}

	public bool widgetsAreStatic
	{
		get { return mWidgetsAreStatic; }
		set { mWidgetsAreStatic = value; }
	}

	internal bool hasClipping { get { return mClipRange.z > 0f && mClipRange.w > 0f; } }

	// The visible region in the panel's own space: the clip region, or the screen when not clipped.
	internal Vector4 finalClipRegion
	{
		get
		{
			if (hasClipping) return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
			return new Vector4(0f, 0f, Screen.width, Screen.height);
		}
	}

	// The corners of the visible region.
	public override Vector3[] worldCorners
	{
		get
		{
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - cr.z * 0.5f;
			float y0 = cr.y - cr.w * 0.5f;
			float x1 = x0 + cr.z;
			float y1 = y0 + cr.w;
			Transform t = transform;
			return new Vector3[]
			{
				t.TransformPoint(new Vector3(x0, y0, 0f)),
				t.TransformPoint(new Vector3(x0, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y1, 0f)),
				t.TransformPoint(new Vector3(x1, y0, 0f)),
			};
		}
	}

	// Game's addition: whether the panel refreshes itself each frame.
	public void SetUpdatePanel(bool isUpdate)
	{
		mUpdatePanel = isUpdate;
	}

	protected virtual void OnEnable()
	{
		if (!mList.Contains(this)) mList.Add(this);
	}

	protected virtual void OnDisable()
	{
		mList.Remove(this);
	}
}
