/*
 * Shows a multi-bar HP display. Total HP is split into totalHPNum equal bars, and SetValue picks
 * the current bar and sets the slider to the fraction left within it. When HP drops, a shine tween
 * covers the lost segment and a fading tween runs on the main bar. SetValue then updates the
 * bar-count label and picks the foreground and next-bar colours from colors, cycling through the
 * array. Awake registers finish callbacks that hide the tween sprites again.
 */
using UnityEngine;
using System;
using System.Text;

public class DlgHPProgress : DlgWidget
{
    public UISlider _Slider;
    public UISprite _hpForeground;
    public UISprite NextHp;
    public UILabel _barNumlabel;
    public UISprite _tweenShineSp;
    public TweenFillAmount _tweenShine;
    public UISprite _tweenSp;
    public TweenFillAmount _tween;

    public Color32 LastColor = new Color32(255, 255, 255, 255);
    public Color32 tweenNormalColor = new Color32(210, 0, 0, 255);
    public Color32 tweenLastColor = new Color32(255, 255, 255, 255);
    /// <summary>
    /// Bar colours, taken in turn by GetColorByIndex and wrapped with a modulo.
    /// </summary>
    public Color32[] colors;

    /// <summary>
    /// Index 1 is the first bar, the one showing at full HP.
    /// </summary>
    public int CurHpIndex { get; private set; }
    /// <summary>
    /// The HP from the previous call, used to detect damage. It starts at 0, so the first call
    /// never tweens.
    /// </summary>
    private int mCurHp = 0;

    protected void Awake()
    {
        if (this._tweenShine != null)
        {
            this._tweenShine.AddOnFinished(this.ShineFillAmountFinish);
            this._tweenShine.gameObject.SetActive(false);
        }

        if (this._tween != null && this._tweenSp != null)
        {
            this._tween.AddOnFinished(this.FillAmountFinish);
            this._tweenSp.alpha = 0;
        }
    }

    public void SetValue(int curHp, int maxHp, int totalHPNum = 1, bool showTween = true)
    {
        // Invalid input is ignored and the display stays as it was.
        if (totalHPNum <= 0 || maxHp <= 0 || curHp < 0)
        {
            return;
        }
        float hpPerBar = maxHp / (float)totalHPNum;

        //当前血条索引，1为第一个
        int hpIndex = totalHPNum - (int)(curHp / hpPerBar);
        //满血时特殊处理
        if (hpIndex == 0)
        {
            // Example: maxHp 300 with 3 bars gives hpPerBar 100. curHp 300 gives 3 - 3 = 0, which
            // is corrected here to 1; curHp 250 gives 1; curHp 50 gives 3.
            hpIndex = 1;
        }
        CurHpIndex = hpIndex;

        // HP inside the current bar. For curHp 250 at index 1: 250 - (3 - 1) * 100 = 50, so
        // newValue is 0.5.
        float curHpNum = curHp - (totalHPNum - hpIndex) * hpPerBar;
        float oldValue = _Slider.value;
        float newValue = Mathf.Clamp(curHpNum / hpPerBar, 0f, 1f);
        if (oldValue < newValue)
        {//如果被奶了，从满血位置开始
            oldValue = 1f;
        }

        if (_Slider != null && _Slider.value != newValue)
        {
            // The tween runs only when showTween is set and HP fell below mCurHp.
            if (showTween && curHp < mCurHp)
            {//如果刚刚被打了一刀，则显示后景动画
                // Example: a foreground width of 200 with oldValue 0.8 and newValue 0.5 places the
                // shine at x + 100 with width 60.
                float oldWidth = _Slider.foregroundWidget.width * oldValue;
                float newWidth = _Slider.foregroundWidget.width * newValue;
                Vector3 pos = _Slider.foregroundWidget.transform.localPosition;

                if (_tweenShine != null && _tweenShineSp != null)
                {
                    //调整动画的位置和大小，开始播放动画
                    Vector3 shinePos = _tweenShineSp.transform.localPosition;
                    shinePos.x = pos.x + newWidth;
                    _tweenShineSp.transform.localPosition = shinePos;
                    _tweenShineSp.width = (int)(oldWidth - newWidth);
                    _tweenShineSp.alpha = 1;
                    _tweenShine.ResetToBeginning();
                    _tweenShine.Play(true);
                }

                if (_tween != null && _tweenSp != null)
                {
                    //播放主血条动画
                    _tweenSp.alpha = 1;
                    // The main tween goes from the slider's current value to the new fill.
                    _tween.from = _Slider.value;
                    _tween.to = newValue;
                    UEUITools.ResetTween(_tweenSp.gameObject, -1, true, true);
                    UEUITools.PlayTween(_tweenSp.gameObject, -1, true, false);

                    // With 3 bars, index 1 uses tweenNormalColor, and indexes 2 and 3 use
                    // tweenLastColor.
                    if (hpIndex < totalHPNum - 1)
                    {
                        _tweenSp.color = tweenNormalColor;
                    }
                    else
                    {//特殊处理最后一格的tween颜色为白色
                        _tweenSp.color = tweenLastColor;
                    }
                }
            }

            _Slider.value = newValue;
        }

        // Stored only after the comparison above, so the next call compares against this value.
        mCurHp = curHp;

        //计算当前显示的血条总格数，超过一格才显示
        if (_barNumlabel != null)
        {
            // Shows "*N" where N is the number of bars left. Example: 3 bars at index 1 shows
            // "*3"; at index 3 the label is hidden.
            if (totalHPNum > 1 && hpIndex < totalHPNum)
            {
                _barNumlabel.alpha = 1;
                StringBuilder builder = new StringBuilder("*");
                builder.Append((totalHPNum - hpIndex + 1).ToString());
                var text = builder.ToString();
                // The text is assigned only when it differs.
                if (!_barNumlabel.text.Equals(text))
                {
                    _barNumlabel.text = text;
                }
            }
            else
            {
                _barNumlabel.alpha = 0;
            }
        }

        //当不止一格时，判断当前处于申明几格
        //如果前景变化因为 (totalHPNum - index), 背景变化不同，要使用index-1，实际配置的时候要读背景颜色,颜色是顺序配置 
        if (NextHp != null)
        {
            //		切格子显示下一阶颜色，前景显示当前色
            if (totalHPNum > 1 && hpIndex < totalHPNum && colors != null && colors.Length > 0)
            {
                NextHp.alpha = 1;
                if (hpIndex < totalHPNum - 1)
                {
                    // The next bar's colour comes from index hpIndex + 1. With 3 bars at index 1,
                    // that is colors[(3 - 2 - 1) % length] = colors[0].
                    NextHp.color = GetColorByIndex(hpIndex + 1, totalHPNum);
                }
                else
                {//特殊处理最后一格的颜色为白色
                    NextHp.color = LastColor;
                }
            }
            else
            {
                NextHp.alpha = 0;
            }
        }
        // 这个颜色切换要有个顺序的，比如有两滴血的时候，1滴血的时候现实最前景的颜色
        if (_hpForeground != null)
        {
            //显示后景配置的颜色数组中进行相应的偏移
            if (totalHPNum > 1 && colors != null && colors.Length > 0)
            {
                if (hpIndex < totalHPNum)
                {
                    // With 3 bars and two colours, index 1 gives (3 - 1 - 1) % 2 = colors[1], and
                    // index 2 gives colors[0].
                    _hpForeground.color = GetColorByIndex(hpIndex, totalHPNum);
                }
                else
                {
                    _hpForeground.color = LastColor;
                }
            }
            else
            {
                // A single bar, or an empty colour array, always shows LastColor.
                _hpForeground.color = LastColor;
            }
        }
    }

    public float GetValue()
    {
        return this._Slider.value;
    }

    private void FillAmountFinish()
    {
        _tweenSp.alpha = 0;
    }

    private void ShineFillAmountFinish()
    {
        _tweenShineSp.alpha = 0;
    }

    /// <summary>
    /// 根据当前血条数和总血条数算出最后一格血条的颜色索引
    /// </summary>
    private Color32 GetColorByIndex(int curNum, int totalNum)
    {
        if (colors == null || colors.Length == 0)
        {
            return default(Color32);
        }
        // The bar's position counted from the last bar, wrapped by the array length.
        int index = (totalNum - curNum - 1) % colors.Length;
        return colors[index];
    }

    /// <summary>
    /// Hides only the shine effect; the main tween sprite is left as it is.
    /// </summary>
    public void Clear()
    {
        if (_tweenShineSp != null)
            _tweenShineSp.alpha = 0;

        if (_tweenShine != null)
            _tweenShine.gameObject.SetActive(false);
    }
}
