// Stand-in for NGUI: UILabel, a widget showing text. It keeps what is set on it; its printed size
// comes from a plain layout: half the font size per narrow character, the full size per wide (CJK)
// character, one font size (plus spacing) per line.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
		Outline8,
	}

	[SerializeField] string mText = "";
	int mFontSize = 16;
	FontStyle mFontStyle = FontStyle.Normal;
	Effect mEffectStyle = Effect.None;
	Color mEffectColor = Color.black;
	Vector2 mEffectDistance = Vector2.one;
	UIFont mFont;
	Object mAmbigiousFont;
	Color mGradientTop = Color.white;
	Color mGradientBottom = Color.white;
	int mSpacingX = 0;
	int mSpacingY = 0;
	int mMaxLineCount = 0;
	bool mMultiLine = true;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = value; }
	}

	public FontStyle fontStyle
	{
		get { return mFontStyle; }
		set { mFontStyle = value; }
	}

	public Effect effectStyle
	{
		get { return mEffectStyle; }
		set { mEffectStyle = value; }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { mEffectColor = value; }
	}

	public Vector2 effectDistance
	{
		get { return mEffectDistance; }
		set { mEffectDistance = value; }
	}

	public UIFont bitmapFont
	{
		get { return mFont; }
		set { mFont = value; }
	}

	// Either a bitmap font or a dynamic font asset.
	public Object ambigiousFont
	{
		get { return mAmbigiousFont; }
		set { mAmbigiousFont = value; }
	}

	public Color gradientTop
	{
		get { return mGradientTop; }
		set { mGradientTop = value; }
	}

	public Color gradientBottom
	{
		get { return mGradientBottom; }
		set { mGradientBottom = value; }
	}

	public int spacingX
	{
		get { return mSpacingX; }
		set { mSpacingX = value; }
	}

	public int spacingY
	{
		get { return mSpacingY; }
		set { mSpacingY = value; }
	}

	// 0 means no limit.
	public int maxLineCount
	{
		get { return mMaxLineCount; }
		set { mMaxLineCount = value; }
	}

	public bool multiLine
	{
		get { return mMultiLine; }
		set { mMultiLine = value; }
	}

	public Vector2 printedSize
	{
		get
		{
			List<string> lines = PrintedLines(null, null);
			float w = 0f;
			for (int i = 0; i < lines.Count; ++i) w = Mathf.Max(w, LineWidth(lines[i], lines[i].Length));
			float h = lines.Count * LineHeight() - (lines.Count > 0 ? mSpacingY : 0);
			return new Vector2(w, h);
		}
	}

	// Resizes the widget to the printed text.
	public void AssumeNaturalSize()
	{
		Vector2 size = printedSize;
		width = Mathf.CeilToInt(size.x);
		height = Mathf.CeilToInt(size.y);
	}

	// The link ([url=...]) under the given world position, or null. The text is laid out from the
	// widget's top-left corner.
	public string GetUrlAtPosition(Vector3 worldPos)
	{
		List<List<string>> lineUrls = new List<List<string>>();
		List<string> lines = PrintedLines(new List<string>(), lineUrls);
		if (lines.Count == 0) return null;

		Vector3 local = transform.InverseTransformPoint(worldPos);
		Vector2 offset = NGUIMath.GetPivotOffset(mPivot);
		float left = -offset.x * mWidth;
		float top = -offset.y * mHeight + mHeight;

		float dy = top - local.y;
		if (dy < 0f) return null;
		int line = Mathf.FloorToInt(dy / LineHeight());
		if (line >= lines.Count) return null;

		float x = local.x - left;
		if (x < 0f) return null;
		string s = lines[line];
		float cx = 0f;
		for (int i = 0; i < s.Length; ++i)
		{
			cx += CharWidth(s[i]);
			if (x < cx) return lineUrls[line][i];
		}
		return null;
	}

	// The lines as printed (markup removed, line breaks and line limit applied); urls, when given,
	// receives per line the link of each character.
	List<string> PrintedLines(List<string> urls, List<List<string>> lineUrls)
	{
		string printed = NGUIText.Strip(mText, urls);
		List<string> lines = new List<string>();
		if (string.IsNullOrEmpty(printed)) return lines;
		int start = 0;
		for (int i = 0; i <= printed.Length; ++i)
		{
			bool end = i == printed.Length;
			if (end || (printed[i] == '\n' && mMultiLine))
			{
				lines.Add(printed.Substring(start, i - start));
				if (lineUrls != null) lineUrls.Add(urls.GetRange(start, i - start));
				start = i + 1;
			}
		}
		if (mMaxLineCount > 0 && lines.Count > mMaxLineCount)
		{
			lines.RemoveRange(mMaxLineCount, lines.Count - mMaxLineCount);
			if (lineUrls != null) lineUrls.RemoveRange(mMaxLineCount, lineUrls.Count - mMaxLineCount);
		}
		return lines;
	}

	float CharWidth(char c)
	{
		return (c >= '\u2E80' ? mFontSize : mFontSize * 0.5f) + mSpacingX;
	}

	float LineWidth(string line, int count)
	{
		float w = 0f;
		for (int i = 0; i < count; ++i) w += CharWidth(line[i]);
		return count > 0 ? w - mSpacingX : 0f;
	}

	float LineHeight()
	{
		return mFontSize + mSpacingY;
	}
}
