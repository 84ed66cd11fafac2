/*
 * One floating tip: coloured text, a background sized to fit the text, chosen child objects turned
 * on or off, and an entry tween, followed by a delayed fade. DlgTip3DMan calls Init and then
 * StartToChange. When the fade ends, OnChangeStoped hides the cell, returns it to the manager's
 * pool and hides the manager once no tips remain.
 */
using UnityEngine;
using BelraVex;

public class DlgTip3DCell : DlgChild
{
    public UILabel TextLabel;

    public UISprite BackGround;

    /// <summary>
    /// Padding added to the printed text width when sizing the background.
    /// </summary>
    public int Space = 50;

    private float mStayTime;

    private float mAlphaChangeTime;

    private int mTweenGroupID;

    /// <summary>
    /// The text is set before InitBackground runs, because the background width is read from the
    /// label's printed size.
    /// </summary>
    public void Init(string msg, Color msgColor, int bgWidth, Color bgColor, int tweenGroupID, string[] showObjNames, string[] hideObjNames,
        float stayTime, float alhpaChangeTime)
    {
        TextLabel.text = msg;
        TextLabel.color = msgColor;

        mTweenGroupID = tweenGroupID;

        mStayTime = stayTime;
        mAlphaChangeTime = alhpaChangeTime;

        InitBackground(bgWidth, bgColor);
        InitObj(showObjNames, hideObjNames);

        UEUITools.PlayTween(gameObject, tweenGroupID, true, false);
    }

    private void InitBackground(int bgWidth, Color bgColor)
    {
        if (BackGround != null)
        {
            BackGround.gameObject.SetActive(true);
            // Example: a printed width of 120.4 rounds to 120, plus Space 50 gives 170. A bgWidth
            // of 0 or 150 gives 170, while a bgWidth of 200 gives 200. So a positive bgWidth acts
            // as a minimum width.
            int bkWidth = Mathf.RoundToInt(TextLabel.printedSize.x) + Space;
            if (bgWidth <= 0 || bkWidth > bgWidth)
            {
                BackGround.width = bkWidth;
            }
            else
            {
                BackGround.width = bgWidth;
            }

            BackGround.color = bgColor;
            // Width tweens in this cell's group, inactive ones included, get the final width as
            // their end value, so the entry tween stops at the computed size.
            TweenWidth[] tweens = UEMonoTools.GetComponentsInChildren<TweenWidth>(gameObject, true);
            if (tweens != null && tweens.Length > 0)
            {
                for (int i = 0; i < tweens.Length; i++)
                {
                    if (tweens[i] != null && tweens[i].tweenGroup == mTweenGroupID)
                    {
                        tweens[i].to = BackGround.width;
                    }
                }
            }
        } 
    }

    /// <summary>
    /// Shows the children named in the first list and hides those in the second. Hiding runs
    /// second, so a name in both lists ends up hidden. Empty names and children that are not found
    /// are skipped.
    /// </summary>
    private void InitObj(string[] showObjNames, string[] hideObjNames)
    {
        if (showObjNames != null)
        {
            for (int i = 0; i < showObjNames.Length; i++)
            {
                if (string.IsNullOrEmpty(showObjNames[i]))
                {
                    continue;
                }
                Transform child = UEMonoTools.GetComponentInChildrenByName<Transform>(gameObject, showObjNames[i]);
                if (child != null)
                {
                    child.gameObject.SetActive(true);
                }
            }
        }
        if (hideObjNames != null)
        {
            for (int i = 0; i < hideObjNames.Length; i++)
            {
                if (string.IsNullOrEmpty(hideObjNames[i]))
                {
                    continue;
                }
                Transform child = UEMonoTools.GetComponentInChildrenByName<Transform>(gameObject, hideObjNames[i]);
                if (child != null)
                {
                    child.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// GetOrAddComponent reuses the fade component on pooled cells, and Reset clears the previous
    /// run. After mStayTime the fade runs in reverse over mAlphaChangeTime, so with 3 and 1 the tip
    /// is gone about 4 seconds after it starts.
    /// </summary>
    public void StartToChange()
    {
        UIChangeAlpha uiChgAlpha = UEMonoTools.GetOrAddComponent<UIChangeAlpha>(gameObject);
        uiChgAlpha.Reset();
        uiChgAlpha.target = gameObject.transform;
        uiChgAlpha.totalTime = mAlphaChangeTime;
        uiChgAlpha.delay = mStayTime;
        uiChgAlpha.changeDirection = UIChangeBase.ChangeDirection.Reverse;
        uiChgAlpha.eventReceiver = gameObject;
        uiChgAlpha.callWhenFinished = "OnChangeStoped";
        uiChgAlpha.StartToChange();
    }

    /// <summary>
    /// The name must stay equal to the callWhenFinished string set in StartToChange. ReleaseTip
    /// lowers the manager's count before it is checked here.
    /// </summary>
    protected virtual void OnChangeStoped()
    {
        Show(false);
        DlgTip3DMan dlgTip3DMan = ParentPanel as DlgTip3DMan;
        if (dlgTip3DMan != null)
        {
            dlgTip3DMan.ReleaseTip(this);
            if (dlgTip3DMan.GetTipCount() <= 0)
            {
                dlgTip3DMan.Show(false);
            }
        }
    }

    /// <summary>
    /// Returns null when no label is assigned.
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
