using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays out a rich text under a DlgRichLabel: plain runs of text become labels copied from the
/// object's own (hidden) UILabel, and emotion markers "*#img=name#*" (UEEmotionItem) become
/// animated sprites of the given atlas, placed left to right and wrapped at the label's width.
/// Links in the text ([url=...]) stay in the labels; a click on one reaches ClickHyperLinks
/// through RichTextClickEvent.
/// </summary>
public class RichTextProcessing : MonoBehaviour
{
    /// <summary>
    /// Size of the emotion sprites; 0 takes the label's font size.
    /// </summary>
    [System.Serializable]
    public class SpriteSize
    {
        public int width = 0;
        public int height = 0;
    }

    private const string EMOTION_START = "*#img=";
    private const string EMOTION_END = "#*";

    public float SpriteAnimDeltaTime = 0.2f;
    /// <summary>
    /// Keeps the labels and sprites of the last text hidden for reuse instead of destroying them.
    /// </summary>
    public bool UseResPool = true;

    protected SpriteSize mSpriteSize;
    protected UILabel mTemplate;
    protected List<UILabel> mLabels = new List<UILabel>();
    protected List<UISprite> mSprites = new List<UISprite>();
    protected int mUsedLabels;
    protected int mUsedSprites;
    protected int mWidth;
    protected int mHeight;

    public void SetSpriteSize(SpriteSize size)
    {
        mSpriteSize = size;
    }

    public int GetWidth()
    {
        return mWidth;
    }

    public int GetHeight()
    {
        return mHeight;
    }

    public void SetText(string text, UIAtlas atlas)
    {
        if (mTemplate == null)
        {
            mTemplate = GetComponent<UILabel>();
        }
        ReleaseAll();
        mWidth = 0;
        mHeight = 0;
        if (mTemplate == null || string.IsNullOrEmpty(text))
        {
            return;
        }

        int fontSize = mTemplate.fontSize;
        int spriteW = (mSpriteSize != null && mSpriteSize.width > 0) ? mSpriteSize.width : fontSize;
        int spriteH = (mSpriteSize != null && mSpriteSize.height > 0) ? mSpriteSize.height : fontSize;
        int lineHeight = Mathf.Max(fontSize, spriteH);
        int maxWidth = mTemplate.width > 0 ? mTemplate.width : int.MaxValue;

        float x = 0f;
        float y = 0f;
        float curLineHeight = lineHeight;
        int pos = 0;
        while (pos < text.Length)
        {
            int start = text.IndexOf(EMOTION_START, pos);
            int end = start >= 0 ? text.IndexOf(EMOTION_END, start + EMOTION_START.Length) : -1;
            if (start < 0 || end < 0)
            {
                start = text.Length;
            }

            // Plain run before the marker (or to the end).
            if (start > pos)
            {
                UILabel label = GetLabel();
                label.text = text.Substring(pos, start - pos);
                Vector2 size = label.printedSize;
                if (x > 0f && x + size.x > maxWidth)
                {
                    x = 0f;
                    y -= curLineHeight;
                    curLineHeight = lineHeight;
                }
                label.transform.localPosition = new Vector3(x, y, 0f);
                x += size.x;
                curLineHeight = Mathf.Max(curLineHeight, size.y);
                mWidth = Mathf.Max(mWidth, Mathf.CeilToInt(x));
            }

            if (start >= text.Length)
            {
                break;
            }

            // The emotion sprite.
            string spriteName = text.Substring(start + EMOTION_START.Length, end - start - EMOTION_START.Length);
            if (x > 0f && x + spriteW > maxWidth)
            {
                x = 0f;
                y -= curLineHeight;
                curLineHeight = lineHeight;
            }
            UISprite sprite = GetSprite();
            sprite.atlas = atlas;
            sprite.spriteName = spriteName;
            sprite.width = spriteW;
            sprite.height = spriteH;
            sprite.transform.localPosition = new Vector3(x, y, 0f);
            UEUITools.MakeDynamicSprite(sprite, SpriteAnimDeltaTime);
            x += spriteW;
            mWidth = Mathf.Max(mWidth, Mathf.CeilToInt(x));

            pos = end + EMOTION_END.Length;
        }
        mHeight = Mathf.CeilToInt(-y + curLineHeight);
    }

    /// <summary>
    /// A link of the text was clicked; an empty url (a click beside the links) does nothing.
    /// </summary>
    public void ClickHyperLinks(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return;
        }
        UEEditItemBase editItem = UEEditItemBase.Unserialize(url, true);
        if (editItem != null)
        {
            editItem.DoLink();
        }
    }

    protected UILabel GetLabel()
    {
        UILabel label;
        if (mUsedLabels < mLabels.Count)
        {
            label = mLabels[mUsedLabels];
        }
        else
        {
            GameObject go = UEMonoTools.NewGameObject("RichText_Label");
            UEMonoTools.SetChildIdentity(gameObject, go, true);
            label = go.AddComponent<UILabel>();
            label.bitmapFont = mTemplate.bitmapFont;
            label.fontSize = mTemplate.fontSize;
            label.color = mTemplate.color;
            label.effectStyle = mTemplate.effectStyle;
            label.effectColor = mTemplate.effectColor;
            label.depth = mTemplate.depth;
            label.pivot = UIWidget.Pivot.TopLeft;
            go.AddComponent<BoxCollider>();
            go.AddComponent<RichTextClickEvent>();
            mLabels.Add(label);
        }
        mUsedLabels++;
        label.gameObject.SetActive(true);
        return label;
    }

    protected UISprite GetSprite()
    {
        UISprite sprite;
        if (mUsedSprites < mSprites.Count)
        {
            sprite = mSprites[mUsedSprites];
        }
        else
        {
            GameObject go = UEMonoTools.NewGameObject("RichText_Sprite");
            UEMonoTools.SetChildIdentity(gameObject, go, true);
            sprite = go.AddComponent<UISprite>();
            sprite.depth = mTemplate.depth;
            sprite.pivot = UIWidget.Pivot.TopLeft;
            mSprites.Add(sprite);
        }
        mUsedSprites++;
        sprite.gameObject.SetActive(true);
        return sprite;
    }

    /// <summary>
    /// Hides the pieces of the last text for reuse, or destroys them without the pool.
    /// </summary>
    protected void ReleaseAll()
    {
        if (UseResPool)
        {
            for (int i = 0; i < mLabels.Count; i++)
            {
                if (mLabels[i] != null)
                {
                    mLabels[i].gameObject.SetActive(false);
                }
            }
            for (int i = 0; i < mSprites.Count; i++)
            {
                if (mSprites[i] != null)
                {
                    mSprites[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < mLabels.Count; i++)
            {
                if (mLabels[i] != null)
                {
                    UEMonoTools.Destroy(mLabels[i].gameObject);
                }
            }
            for (int i = 0; i < mSprites.Count; i++)
            {
                if (mSprites[i] != null)
                {
                    UEMonoTools.Destroy(mSprites[i].gameObject);
                }
            }
            mLabels.Clear();
            mSprites.Clear();
        }
        mUsedLabels = 0;
        mUsedSprites = 0;
    }
}
