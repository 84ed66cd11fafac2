/*
 * Keeps a background widget sized to a label's printed text plus padding. Start sets the label
 * width to _maxLength, hides the background and sizes it once. After that, Tick resizes whenever
 * the label text differs from the last text it saw, and SetText resizes at once. SetWidget always
 * sets the background height. It sets the width, pivot, position and scale only when _autoWidth is
 * on, then restores the background alpha that ShowBg(false) saved.
 */
using UnityEngine;
using System;

public class DlgBgLabel : DlgObject
{
    public UIWidget _bg;
    public UILabel _label;

    /// <summary>
    /// Padding in pixels added to the printed text height. The width counterpart is _offWidth.
    /// </summary>
    public int _offHeight;
    public int _offWidth;
    /// <summary>
    /// Pixel width given to the label in Start, before any measurement is taken.
    /// </summary>
    public int _maxLength = 100;
    /// <summary>
    /// When false, only the background height follows the text.
    /// </summary>
    public bool _autoWidth = true;
    public UIWidget.Pivot pivot;//偏移计算的中心点

    protected bool mChangeWidget = false;
    protected string mLastText;//上次设置的文字，用来判断文字内容有没有发生变化
    private float mOriAlpha = 1f;//本身的透明度

    protected override void Start()
    {
        // The label's width is set before the first SetWidgt call, so printedSize is measured
        // against _maxLength.
        this._label.width = _maxLength;

        // Hiding first records the background's own alpha in mOriAlpha, which the ShowBg(true) at
        // the end of SetWidget restores.
        ShowBg(false);

        SetWidgt();
    }

    protected override void Tick()
    {
        //不能保证text改变后就立马响应，所以需要update判断
        if (string.IsNullOrEmpty(mLastText) || !mLastText.Equals(_label.text))
        {
            mLastText = _label.text;
            SetWidgt();
        }
    }

    public virtual void SetText(string str)
    {
        if (this._label == null)
        {
            return;
        }

        // Passing the current text returns without resizing.
        if (this._label.text.Equals(str))
        {
            return;
        }

        this._label.text = str;
        SetWidgt();
    }

    public int GetHeight()
    {
        return this._bg.height;
    }

    protected virtual void SetWidgt()
    {
        if (this._label != null)
        {
            // printedSize is a float vector, so it is rounded to whole pixels before sizing.
            this.SetWidget(Mathf.RoundToInt(this._label.printedSize.x), Mathf.RoundToInt(this._label.printedSize.y));
        }
    }

    protected void SetWidget(int width, int height)
    {
        if (this._bg != null && this._label != null)
        {
            // Example: printed size 120x30 with _offHeight 10 gives a background height of 40.
            this._bg.height = height + this._offHeight;

            if (this._autoWidth)
            {
                // With _offWidth 20, a printed width of 120 gives a background width of 140.
                this._bg.width = width + this._offWidth;

                this._label.pivot = this.pivot;
                // The background takes the label's pivot, so both grow from the same anchor point.
                this._bg.pivot = this._label.pivot;

                this._label.transform.localPosition = Vector3.zero;
                // The label is placed at the origin and the background is shifted by half the
                // padding toward the pivot side. Example: TopLeft with offsets 20 and 10 moves the
                // background by (-10, 5), so the padding is split evenly around the text.
                this._bg.transform.localPosition = this._label.transform.localPosition + this.GetOffsetByPivot(this._label.pivot);
                this._bg.transform.localScale = this._label.transform.localScale;
            }
        }
        // This runs even when _autoWidth is off or a widget is missing. ShowBg itself skips a null
        // _bg.
        ShowBg(true);
    }

    /// <summary>
    /// Returns half the padding toward the pivot's side. Center, and any pivot not listed, gives
    /// zero.
    /// </summary>
    private Vector3 GetOffsetByPivot(UIWidget.Pivot pivot)
    {
        Vector3 offet = Vector3.zero;
        if (pivot == UIWidget.Pivot.TopLeft)
        {
            offet = new Vector3(-_offWidth * 0.5f, _offHeight * 0.5f, 0);
        }
        else if (pivot == UIWidget.Pivot.Top)
        {
            offet = new Vector3(0, _offHeight * 0.5f, 0);
        }
        else if (pivot == UIWidget.Pivot.TopRight)
        {
            offet = new Vector3(_offWidth * 0.5f, _offHeight * 0.5f, 0);
        }
        else if (pivot == UIWidget.Pivot.Left)
        {
            offet = new Vector3(-_offWidth * 0.5f, 0, 0);
        }
        else if (pivot == UIWidget.Pivot.Center)
        {
            offet = Vector3.zero;
        }
        else if (pivot == UIWidget.Pivot.Right)
        {
            offet = new Vector3(_offWidth * 0.5f, 0, 0);
        }
        else if (pivot == UIWidget.Pivot.BottomLeft)
        {
            offet = new Vector3(-_offWidth * 0.5f, -_offHeight * 0.5f, 0);
        }
        else if (pivot == UIWidget.Pivot.Bottom)
        {
            offet = new Vector3(0, -_offHeight * 0.5f, 0);
        }
        else if (pivot == UIWidget.Pivot.BottomRight)
        {
            offet = new Vector3(_offWidth * 0.5f, -_offHeight * 0.5f, 0);
        }
        return offet;
    }

    /// <summary>
    /// Hiding stores the current alpha before setting it to 0; showing writes back the stored
    /// value.
    /// </summary>
    private void ShowBg(bool isShow)
    {
        if (this._bg != null)
        {
            if (isShow)
            {
                this._bg.alpha = this.mOriAlpha;
            }
            else
            {
                this.mOriAlpha = this._bg.alpha;
                this._bg.alpha = 0;
            }
        }
    }
}
