/*
 * Shows one buff in a grid cell and keeps it current each frame. SetInfo stores the buff, shows or
 * hides the cell, and sets its icon, level count and background tint. Tick then sets the
 * background fill to the buff's percent and turns the icon's alpha tween on or off. The tween
 * references are fetched in OnInit, and the original background colour is captured in Awake. Both
 * must happen before SetInfo or Tick use them.
 */
using UnityEngine;

using LANRAREL;

public class DlgBuffCell : DlgGridCell 
{
    public int ItemIndex = -1;
    public UISprite Icon;
    public UISprite Bg;
    public UILabel CountLabel;

    private BuffInfo mBuffInfo;
    /// <summary>
    /// Captured in Awake before any red tint is applied, so a reused cell can return to its
    /// original colour.
    /// </summary>
    private Color mBgColor = Color.white;

    private TweenAlpha _Alpha;
    private TweenScale _Scale;

    protected override void Awake()
    {
        base.Awake();
        if (null != Bg)
        {
            mBgColor = Bg.color;
        }
    }

    public override void OnInit()
    {
        base.OnInit();
        _Alpha = Icon.GetComponent<TweenAlpha>();
        _Scale = GetComponent<TweenScale>();
    }

    protected override void Tick()
    {
        base.Tick();
        // Returns early when the cell is hidden, so buffs in inactive cells are not polled.
        if (null == Bg || !base.gameObject.activeInHierarchy)
        {
            return;
        }

        if (mBuffInfo == null)
        {
            Bg.fillAmount = 0;
        }
        else
        {
            Bg.fillAmount = mBuffInfo.GetPercent();
            if (mBuffInfo.IsShowAlpha())
            {
                SetAlpha(true);
            }
            else
            {
                // Turning the tween off can leave the icon partly faded, so alpha is reset to
                // fully opaque.
                SetAlpha(false);
                Icon.alpha = 1;
            }
        }
    }

    public void Clear()
    {
        mBuffInfo = null;
        ShowItem(false);
    }

    public void SetInfo(BuffInfo info)
    {
        mBuffInfo = info;
        if (mBuffInfo == null)
        {
            ShowItem(false);
        }
        else
        {
            ShowItem(true);
            Icon.spriteName = mBuffInfo.GetIconFile();

            // Only levels above 1 are shown. For example, level 3 shows "3", while level 1 shows
            // an empty label.
            string count = (mBuffInfo.level > 1) ? mBuffInfo.level.ToString() : string.Empty;

            SetCount(count);

            if (mBuffInfo.BuffType == BuffInfo.BUFF_TYPE.DEBUFF)
            {
                // Debuffs are tinted red; other buffs restore the original background colour.
                Bg.color = Color.red;
            }
            else
            {
                Bg.color = mBgColor;
            }
        }
    }

    public void SetAlpha(bool bshow)
    {
        if (null == _Alpha)
        {
            return;
        }
        _Alpha.enabled = bshow;
    }

    /// <summary>
    /// Callers must keep mBuffInfo non-null when isShow is true, because the scale branch reads
    /// IsNew.
    /// </summary>
    public void ShowItem(bool isShow)
    {
        gameObject.SetActive(isShow);
        if (_Alpha != null)
        {
            _Alpha.enabled = false;
        }
        Icon.alpha = 1;
        if (null != _Scale)
        {
            if (!isShow)
            {
                // Snaps the scale to the tween's end value, so a hidden cell does not keep a
                // partial scale.
                _Scale.value = _Scale.to;
            }
            else if (mBuffInfo.IsNew)
            {
                UEUITools.PlayTween(gameObject, 1, true);
            }

                       
        }
    }

    public void SetCount(string count)
    {
        if (CountLabel != null)
        {
            CountLabel.text = count;
        }
    }

    public void ShowHint(bool withCompare = false)
    {
    }

	}
