// Stand-in for NGUI: UIInput, a text field: it keeps its value, shows it on its label and runs
// onChange when the value changes.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	// The label that shows the text, as the prefab sets it.
	public UILabel label;

	string mValue = "";
	bool mSelected = false;

	public string value
	{
		get { return mValue; }
		set { Set(value, true); }
	}

	// Whether the field has the keyboard focus.
	public bool isSelected
	{
		get { return mSelected; }
		set { mSelected = value; }
	}

	// Game's addition: sets the value without running onChange.
	public void SetValueNotCallBack(string val)
	{
		Set(val, false);
	}

	// Shows the current value on the label.
	public void UpdateLabel()
	{
		if (label != null) label.text = mValue;
	}

	// The text as the field would take it: no validation rule is set on this field, so it is unchanged.
	public string Validate(string val)
	{
		return val;
	}

	void Set(string val, bool notify)
	{
		if (val == null) val = "";
		if (mValue == val) return;
		mValue = val;
		UpdateLabel();
		if (notify) EventDelegate.Execute(onChange);
	}
}
