/*
 * Works like the plain background label, but takes its size from a DlgRichLabel component on the
 * label's object instead of printedSize. Awake finds and initialises that component. SetText
 * writes the text, refreshes the rich label's view, resizes the background and then runs Tick.
 * When AlignRight is set, Tick shifts Offset right by the width that the text leaves unused within
 * _maxLength.
 */
using UnityEngine;
using System;

public class DlgBgRichLabel : DlgBgLabel
{
    public Transform Offset;
    public bool AlignRight;
    public bool TestOnStart;
    public string TestLabel = "test";
    protected DlgRichLabel mRichLabel;
    public float SpriteAnimDeltaTime = 0.2f;

    protected override void Awake()
    {
        base.Awake();

        if (this._label != null)
        {
            // A DlgRichLabel component is expected on the same game object as _label.
            this.mRichLabel = GetRichLabel();
        }
    }

    protected override void Start()
    {
        base.Start();
        if (TestOnStart)
        {
            SetText(TestLabel);
        }
    }

    protected DlgRichLabel GetRichLabel()
    {
        DlgRichLabel label = null;
        if (this._label != null)
        {
            label = this._label.gameObject.GetComponent<DlgRichLabel>();
            // The animation interval is copied before Init runs.
            label.spriteAnimDeltaTime = this.SpriteAnimDeltaTime;
            label.Init();
        }
        return label;
    }

    protected override void Tick()
    {
        base.Tick();

        if (this.AlignRight)
        {
            // With a fixed width, the background is moved under this object's transform once.
            if (!this._autoWidth && this._bg != null && this._bg.transform.parent != this.transform)
            {
                this._bg.transform.parent = this.transform;
            }

            if (this.Offset != null && this.mRichLabel != null)
            {
                // Example: _maxLength 100 and a rich label width of 60 put Offset at x = 40.
                this.Offset.localPosition = Vector3.right * (this._maxLength - this.mRichLabel.Width);
            }
        }
    }

    public override void SetText(string str)
    {
        if (this._label == null)
        {
            return;
        }

        if (this._label.text.Equals(str))
        {
            return;
        }

        this._label.text = str;
        if (this.mRichLabel != null)
        {
            this.mRichLabel.UpdateView();
        }

        SetWidgt();

        // Calling Tick here updates mLastText and the right alignment without waiting for the next
        // frame. The base Tick can call SetWidgt again, which resolves to this class's version.
        Tick();
    }

    protected override void SetWidgt()
    {
        // Sizing is skipped until the rich label exists, so base.Start's call does nothing without
        // one.
        if (this.mRichLabel != null && this._bg != null && this._label != null)
        {
            this.SetWidget(this.mRichLabel.Width, this.mRichLabel.Height);
        }
    }

    public void SetAtlas(UIAtlas atlas)
    {
        if (this.mRichLabel != null)
        {
            // Only the atlas is changed here; no layout pass follows.
            this.mRichLabel.atlas = atlas;
        }
    }
}
