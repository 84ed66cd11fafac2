// Stand-in for NGUI: UITextList, a scrolling text log shown on the label of its object.
using System.Collections.Generic;
using UnityEngine;

public class UITextList : MonoBehaviour
{
	// The label that shows the log; the one on this object when not set.
	public UILabel textLabel;
	// Paragraphs kept; the oldest go first.
	public int paragraphHistory = 100;

	readonly List<string> mParagraphs = new List<string>();

	public void Clear()
	{
		mParagraphs.Clear();
		Show();
	}

	public void Add(string text)
	{
		mParagraphs.Add(text ?? "");
		while (mParagraphs.Count > paragraphHistory && mParagraphs.Count > 0) mParagraphs.RemoveAt(0);
		Show();
	}

	void Show()
	{
		if (textLabel == null) textLabel = GetComponent<UILabel>();
		if (textLabel != null) textLabel.text = string.Join("\n", mParagraphs.ToArray());
	}
}
