/*
 * Shows one buff as a scroll-list row, with level text, icon, description, and a fill that tracks
 * its remaining percent. SetInfo fills the row or hides it when the buff is null. Tick updates the
 * fill and the alpha tween each frame. The background colour captured in Awake is restored for
 * every buff that is not a debuff.
 */
using UnityEngine;

public class DlgBuffScrollCell : DlgScrollCell 
{
    public BuffInfo BuffInfo;
    
    public UILabel NameLabel;
   
    public UILabel DestLabel;
    public UISprite Icon;
    public UISprite Bg;


    private TweenAlpha _Alpha;
    /// <summary>
    /// Read in Awake before SetInfo can tint the background red, so non-debuffs can get the
    /// starting colour back.
    /// </summary>
    private Color _BgColor = Color.white;

    protected override void Awake()
    {
        base.Awake();
        if (null != Bg)
        {
            _BgColor = Bg.color;
        }
    }

    public override void OnInit()
    {
        base.OnInit();
        // Until OnInit runs, _Alpha is null and SetAlpha does nothing.
        _Alpha = Icon.GetComponent<TweenAlpha>();

    }

    protected override void Tick()
    {
        base.Tick();
        if (null == Bg || !base.gameObject.activeInHierarchy)
        {
            return;
        }

        if (BuffInfo == null)
        {
            Bg.fillAmount = 0;
        }
        else
        {
            Bg.fillAmount = BuffInfo.GetPercent();
            if (BuffInfo.IsShowAlpha())
            {
                SetAlpha(true);
            }
            else
            {
                SetAlpha(false);
                // Resets the icon to opaque after the fade tween is turned off, so it does not
                // stay partly transparent.
                Icon.alpha = 1;
            }
        }
    }

    public void SetShow(bool bshow)
    {
        base.gameObject.SetActive(bshow);
    }

    public void SetInfo(BuffInfo info)
    {
        this.BuffInfo = info;
        if (BuffInfo == null)
            SetShow(false);
        else
        {
            SetShow(true);


            // NameLabel receives the level, and only when it is above 1. For example, level 4
            // shows "4", and level 1 shows nothing.
            string name = (BuffInfo.level > 1) ? BuffInfo.level.ToString() : string.Empty;
            NameLabel.text = name;



            Icon.spriteName = BuffInfo.GetIconFile();

            DestLabel.text = BuffInfo.Desc;

            if (BuffInfo.BuffType == BuffInfo.BUFF_TYPE.DEBUFF)
            {
                // Debuffs are tinted red; other buffs get the initial colour back.
                Bg.color = Color.red;
            }
            else
            {
                Bg.color = _BgColor;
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

    public void Clear()
    {
        this.BuffInfo = null;
        // Routes through SetInfo with null, so clearing also deactivates the row.
        SetInfo(this.BuffInfo);
    }
	}
