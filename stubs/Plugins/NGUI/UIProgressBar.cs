// Stand-in for NGUI: UIProgressBar, a value 0..1 (optionally in steps) shown by a foreground widget;
// onChange runs when the value changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	public delegate void OnDragFinished();

	public List<EventDelegate> onChange = new List<EventDelegate>();
	public OnDragFinished onDragFinished;

	// The widget showing the filled part, and the knob, as the prefab sets them.
	public UIWidget foregroundWidget;
	public Transform thumb;

	// 0 or 1: any value; more: that many evenly spaced values.
	public int numberOfSteps = 0;

	protected float mValue = 1f;
	float mAlpha = 1f;
	bool mInvokeCallbackOnStart = true;

	public float value
	{
		get { return mValue; }
		set { Set(value, true); }
	}

	public float alpha
	{
		get { return mAlpha; }
		set
		{
			mAlpha = value;
			if (foregroundWidget != null) foregroundWidget.alpha = value;
			if (thumb != null)
			{
				UIWidget w = thumb.GetComponent<UIWidget>();
				if (w != null) w.alpha = value;
			}
		}
	}

	// Game's addition: sets the value without running onChange.
	public void SetValueNotCallBack(float val)
	{
		Set(val, false);
	}

	// Game's addition: whether onChange runs once when the bar starts.
	public void SetInvokeCallbackOnStart(bool invoke)
	{
		mInvokeCallbackOnStart = invoke;
	}

	protected virtual void Start()
	{
		UpdateVisuals();
		if (mInvokeCallbackOnStart) EventDelegate.Execute(onChange);
	}

	void Set(float val, bool notify)
	{
		val = Mathf.Clamp01(val);
		if (numberOfSteps > 1) val = Mathf.Round(val * (numberOfSteps - 1)) / (numberOfSteps - 1);
		if (mValue == val) return;
		mValue = val;
		UpdateVisuals();
		if (notify) EventDelegate.Execute(onChange);
	}

	// A filled foreground sprite shows the value as its fill.
	void UpdateVisuals()
	{
		UIBasicSprite sprite = foregroundWidget as UIBasicSprite;
		if (sprite != null && sprite.type == UIBasicSprite.Type.Filled) sprite.fillAmount = mValue;
	}
}
