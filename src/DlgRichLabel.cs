/*
 * Shows a UILabel's text through a RichTextProcessing component on the same object and disables
 * the label so only the processed output is visible. Init creates the processor once, copies the
 * inspector settings into it and hides the label; UpdateView then hands the label text and atlas
 * to the processor, and does nothing if Init has not run.
 */
using UnityEngine;

public class DlgRichLabel : DlgObject
{
    public UIAtlas atlas;
    public RichTextProcessing.SpriteSize spriteSize;

    protected UILabel mLabel;
    protected RichTextProcessing mTextProc;
    public float spriteAnimDeltaTime = 0.2f;
    public bool UseResPool = true;
    public bool UpdateOnStart = false;

    /// <summary>
    /// Height and Width report 0 until Init has created the processor.
    /// </summary>
    public int Height
    {
        get { return mTextProc != null ? mTextProc.GetHeight() : 0; }
    }

    public int Width
    {
        get { return mTextProc != null ? mTextProc.GetWidth() : 0; }
    }

    public void Init()
    {
        if (mTextProc == null)
        {
            mTextProc = UEMonoTools.GetOrAddComponent<RichTextProcessing>(gameObject);
            mTextProc.SpriteAnimDeltaTime = spriteAnimDeltaTime;
            mTextProc.SetSpriteSize(spriteSize);
            mTextProc.UseResPool = UseResPool;
        }

        if (mLabel == null)
        {
            mLabel = GetComponent<UILabel>();
            mLabel.enabled = false;
        }
    }

    protected virtual void Start()
    {
        base.Start();
        Init();
        if (UpdateOnStart)
            UpdateView();
    }

    public void UpdateView()
    {
        if (mTextProc != null)
        {
            mTextProc.SetText(mLabel.text, atlas);
        }
    }
}
