/*
 * Shows one floating tip: a label, a background sized to the text, an optional icon, and named
 * child objects switched on or off. The manager calls Init to fill the cell and start its tween
 * group, then calls StartToChange, which waits for the stay time and then fades the cell out. When
 * the fade ends, OnChangeStoped hides the cell and, if no sibling tip is still visible, hides the
 * owning manager too. The same cell can be re-initialised and restarted while it is visible, which
 * restarts its fade.
 */
using UnityEngine;

public class DlgTipCell : DlgChild
{
    public int Space = 50; //每个cell的长宽比文字本身稍大，该值是长宽的差值（像素）

    public UILabel TextLabel;
    public UISprite BackGround;
    public UISprite Icon;

    private float mStayTime;
    private float mAlphaChangeTime;
    private int mTweenGroupID;
    private UIChangeAlpha mUIChangeAlpha;

    /// <summary>
    /// Order matters here. The text is assigned first because InitBackground measures the label's
    /// printed size. The tween group ID is stored before InitBackground so it can retarget the
    /// matching TweenWidth components. The tween plays last, once the final widths are set.
    /// </summary>
    public void Init(string msg, Color msgColor, int bgWidth, Color bgColor, int tweenGroupID, string[] showObjNames,
        string[] hideObjNames, float stayTime, float alhpaChangeTime, string iconName = null)
    {
        TextLabel.text = msg;
        TextLabel.color = msgColor;
        mTweenGroupID = tweenGroupID;
        mStayTime = stayTime;
        mAlphaChangeTime = alhpaChangeTime;

        InitBackground(bgWidth, bgColor);
        InitObj(showObjNames, hideObjNames);
        InitIcon(iconName);
        UEUITools.PlayTween(gameObject, tweenGroupID, true);
    }

    //开始变化
    public void StartToChange()
    {
        if (mUIChangeAlpha == null)
        {
            // The component is created once and then reused, so a restarted tip does not gather
            // several fade components.
            mUIChangeAlpha = UEMonoTools.GetOrAddComponent<UIChangeAlpha>(gameObject);
        }

        // Reset is called on every start, including when the same cell is restarted for a repeated
        // message.
        mUIChangeAlpha.Reset();

        if (mUIChangeAlpha.target == null)
        {
            // The fade prefers a child named "Common"; if no such child exists, the whole cell
            // transform is faded.
            mUIChangeAlpha.target = UEMonoTools.GetComponentInChildrenByName<Transform>(gameObject, "Common", false, false);
        }
        if (mUIChangeAlpha.target == null)
        {
            mUIChangeAlpha.target = transform;
        }
        mUIChangeAlpha.totalTime = mAlphaChangeTime;
        // The stay time is used as the fade's delay. The tip therefore stays for mStayTime seconds
        // and then fades over mAlphaChangeTime seconds (3 and 1 with the manager's defaults).
        mUIChangeAlpha.delay = mStayTime;
        mUIChangeAlpha.changeDirection = UIChangeBase.ChangeDirection.Reverse;
        mUIChangeAlpha.eventReceiver = gameObject;
        // The finish callback is a method name sent to eventReceiver, so renaming OnChangeStoped
        // means changing this string too.
        mUIChangeAlpha.callWhenFinished = "OnChangeStoped";
        mUIChangeAlpha.StartToChange();
    }

    //初始化图标
    private void InitIcon(string spriteName)
    {
        if (Icon != null)
        {
            if (!string.IsNullOrEmpty(spriteName))
            {
                Icon.gameObject.SetActive(true);
                Icon.spriteName = spriteName;
                UEUITools.SnapSprite(Icon, true);
            }
            else
            {
                Icon.gameObject.SetActive(false);
            }
        }
    }


    //初始化背景
    private void InitBackground(int bgWidth, Color bgColor)
    {
        if (BackGround != null)
        {
            BackGround.gameObject.SetActive(true);

            // Example: a printed width of 120.4 rounds to 120, and adding Space 50 gives 170. With
            // bgWidth 200 the background is 200; with bgWidth 150 or 0 it is 170. So a positive
            // bgWidth acts as a minimum.
            int width = Mathf.RoundToInt(TextLabel.printedSize.x) + Space;
            if (bgWidth <= 0 || width > bgWidth)
            {
                BackGround.width = width;
            }
            else
            {
                BackGround.width = bgWidth;
            }
            BackGround.color = bgColor;

            // Only width tweens in this cell's tween group are retargeted, so their animation ends
            // at the computed background width.
            TweenWidth[] widths = UEMonoTools.GetComponentsInChildren<TweenWidth>(gameObject, true, true);
            if (widths != null && widths.Length > 0)
            {
                for (int i = 0; i < widths.Length; i++)
                {
                    if (widths[i] != null && widths[i].tweenGroup == mTweenGroupID)
                    {
                        widths[i].to = BackGround.width;
                    }
                }
            }
        }
    }

    //初始化对象的显示和隐藏
    private void InitObj(string[] showObjNames, string[] hideObjNames)
    {
        // Names are looked up among the cell's children, and empty or unmatched names are skipped.
        // Show names are applied before hide names, so a name listed in both arrays ends up
        // hidden.
        if (showObjNames != null)
        {
            for (int i = 0; i < showObjNames.Length; i++)
            {
                if (!string.IsNullOrEmpty(showObjNames[i]))
                {
                    Transform child = UEMonoTools.GetComponentInChildrenByName<Transform>(gameObject, showObjNames[i], true, false);
                    if (child != null)
                    {
                        child.gameObject.SetActive(true);
                    }
                }
            }
        }

        if (hideObjNames != null)
        {
            for (int i = 0; i < hideObjNames.Length; i++)
            {
                if (!string.IsNullOrEmpty(hideObjNames[i]))
                {
                    Transform child = UEMonoTools.GetComponentInChildrenByName<Transform>(gameObject, hideObjNames[i], true, false);
                    if (child != null)
                    {
                        child.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    //消息显示完
    protected virtual void OnChangeStoped()
    {
        // The cell hides itself first so that GetTipCount no longer counts it; the manager hides
        // itself only when that count reaches zero.
        Show(false);

        DlgTipMan man = ParentPanel as DlgTipMan;
        if (man != null && man.GetTipCount() <= 0)
        {
            man.Show(false);
        }
    }

    /// <summary>
    /// Returns null when there is no label. The manager compares this text to decide whether a new
    /// message repeats the newest tip.
    /// </summary>
    public string GetMsg()
    {
        if (TextLabel != null)
        {
            return TextLabel.text;
        }
        return null;
    }
}
