/*
 * A single head text label. SetText ignores null and unchanged strings, caching the value in Text
 * so the label is written only when the text changes. Height is a fixed 20.
 */
using UnityEngine;

public class UEHeadDlgText : UEHeadDlgBase
{
    public string Text;
    public UILabel TextLabel;
		
	public UEHeadDlgText(UEHeadDlgMan lableMan)
        :base(lableMan)
	{
		Text = string.Empty;
		TextLabel = lableMan.CreateLabel();
		mDlgObj = TextLabel.gameObject;
	}

	public void SetText(string text)
	{
        // Null is ignored, so the previous text stays.
        if (null == text) return;
		if( !Text.Equals(text) )
		{
			Text = text;
			if( null != TextLabel )
			{
				TextLabel.text = text;
			}
		}
	}

	public bool IsEmpty()
	{
		return string.IsNullOrEmpty( Text );
	}

	public override void SetColor(Color color)
	{
		if( null != TextLabel )
		{
			// Writes only when the colour actually differs.
			if( TextLabel.color != color )
			{
				TextLabel.color = color;
			}
		}
	}

    public override void SetAlpha(float alpha)
    {
        TextLabel.alpha = alpha;
    }

	public override float GetHeight()
	{
		return 20;
	}

	public override void clear ()
	{
		base.clear ();

		Text = string.Empty;
		TextLabel.text = string.Empty;
	}
}
