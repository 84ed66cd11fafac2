// Stand-in for NGUI: UIRoot, the top of a UI hierarchy, which decides the UI's virtual screen height.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling
	{
		PixelPerfect,
		FixedSize,
		FixedSizeOnMobiles,
	}

	// The enabled roots.
	public static List<UIRoot> list = new List<UIRoot>();

	public Scaling scalingStyle = Scaling.PixelPerfect;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	// The UI's virtual screen height: the fixed height, or the real one kept within the limits.
	int activeHeight
	{
		get
		{
			bool fixedSize = scalingStyle == Scaling.FixedSize
				|| (scalingStyle == Scaling.FixedSizeOnMobiles && Application.isMobilePlatform);
			if (fixedSize) return manualHeight;
			int h = Screen.height;
			if (h < minimumHeight) return minimumHeight;
			if (h > maximumHeight) return maximumHeight;
			return h;
		}
	}

	// UI units per screen pixel at the current screen height.
	public float pixelSizeAdjustment
	{
		get { return GetPixelSizeAdjustment(Screen.height); }
	}

	// UI units per screen pixel for a screen of the given height.
	public float GetPixelSizeAdjustment(int height)
	{
		height = Mathf.Max(2, height);
		return (float)activeHeight / height;
	}

	protected virtual void OnEnable()
	{
		if (!list.Contains(this)) list.Add(this);
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
	}
}
