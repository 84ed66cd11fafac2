/*
 * Shows the selected title's details and lets the player equip or remove it. Init stores the
 * record and sets the use and unload buttons from isUsing. It draws the name the same way as the
 * list cell and fills in the properties, unlock text and time-limit text. Tick then calls UpDate
 * about every half second, so a timed title shows a live countdown. The buttons call
 * UEC2SCmd.TitleSelect; nothing here changes the record itself.
 */
using System;
using UnityEngine;

class DlgAdventureNameDetail : DlgChild
{
    public UISprite titleImg;
    public UILabel titleLabel;

    public UILabel[] mProp;
    public UILabel unlockDec;
    public UILabel timeLimitDec;
    public DlgButton useButton;
    public DlgButton unloadButton;
    public DlgButton hideButton;

    private UETitleInfo m_Info;

    private UECounter mCntFreshInfo = null;

    public void Init(UETitleInfo info)
    {
        base.Init();

        // The counter is recreated on every Init, even when info is null, and Tick does nothing
        // until the first Init.
        mCntFreshInfo = new UECounter();
        mCntFreshInfo.Reset(false);

        if (info == null)
            return;

        m_Info = info;

        if (useButton != null)
        {
            useButton.SetOnClickCallback(UsingOnClick);
            // Use shows only while the title is not in use and unload only while it is, so only
            // one of the two appears. An unusable title keeps a grey use button that still fires
            // UsingOnClick.
            useButton.active = !info.isUsing;
            useButton.SetGray(!info.CanUse);
        }
        // 卸载称号功能通过新增卸载按钮新增，替换原先的使用按钮
        if (unloadButton != null)
        {
            unloadButton.SetOnClickCallback(UnloadBtnOnClick);
            unloadButton.active = info.isUsing;
        }

        //动态处理配偶称号
        string name = info.name;
        if (UIUtility.ParseText(ref name, "$<title_couples_name", ">", UIUtility.TextType.TITLE_COUPLES_NAME))
        {
            UEHostMarry m = UEGlobal.GetHostMerry();
            string spouse = m != null ? m.GetSpouseName() : UEGlobal.GetString("TITLE_SPOUSE_UNKNOW");
            if (string.IsNullOrEmpty(spouse))
            {
                spouse = UEGlobal.GetString("TITLE_SPOUSE_UNKNOW");
            }
            name = string.Format(name, spouse);
        }

        if (info.type == 0)
        {
            if (!string.IsNullOrEmpty(name) && titleLabel != null)
            {
                titleImg.active = false;
                titleLabel.active = true;
                titleLabel.text = UETitleMan.Get().setNameLabelColor(name, info.color);
            }
        }
        else if (info.type == 1)
        {
            if (!string.IsNullOrEmpty(info.imgPath) && titleImg != null)
            {
                titleImg.active = true;
                titleLabel.active = false;
                UEUITools.SetSpriteName(titleImg, info.imgPath, true);
            }
        }
        else if (info.type == 2)
        {
            if (!string.IsNullOrEmpty(info.imgPath) && titleImg != null && !string.IsNullOrEmpty(name) && titleLabel != null)
            {
                titleImg.active = true;
                titleLabel.active = true;
                UEUITools.SetSpriteName(titleImg, info.imgPath, true);
                titleLabel.text = UETitleMan.Get().setNameLabelColor(name, info.color);
            }
        }

        if (mProp != null)
        {
            // Labels past propInfo.Count are hidden, and properties past mProp.Length are not
            // shown. Example: 3 labels and 2 properties fill labels 0 and 1 and hide label 2.
            for (int i = 0; i < mProp.Length; ++i)
            {
                if (i < info.propInfo.Count)
                {
                    mProp[i].active = true;
                    mProp[i].text = info.propInfo[i];
                }
                else
                {
                    mProp[i].active = false;
                }
            }
        }
        if (unlockDec != null)
        {
            unlockDec.text = info.unLock;
        }

        if (timeLimitDec != null)
        {
            timeLimitDec.text = info.timeLimit;
        }
        // Runs once now, so a timed title shows its countdown without waiting for the first tick.
        UpDate();
    }

    protected override void Tick()
    {
        base.Tick();

        if (mCntFreshInfo != null)
        {
            // Frame time in seconds becomes whole milliseconds. At 60 fps about 16 ms is added
            // each frame, so the count passes 500 on the 32nd frame (512 ms).
            int tm = (int)(Time.deltaTime * 1000);
            mCntFreshInfo.IncCounter((uint)tm);

            if (mCntFreshInfo.counter > 500)
            {
                UpDate();
                mCntFreshInfo.Reset(false);
            }
        }
    }

    public void UpDate()
    {
        if (timeLimitDec != null && m_Info != null)
        {
            // The countdown replaces the static time-limit text only for a usable title with a
            // positive duratioon and needTick set; otherwise timeLimit is shown.
            if (m_Info.duratioon > 0 && m_Info.CanUse && m_Info.needTick == true)
            {
                timeLimitDec.text = UIUtility.FormatCounterTime((int)m_Info.duratioon, 0);
            }
            else
            {
                timeLimitDec.text = m_Info.timeLimit;
            }
        }
    }
    #region 使用称号

    /// <summary>
    /// 使用称号
    /// </summary>
    private void UsingOnClick()
    {
        if (m_Info != null)
        {
            if (m_Info.CanUse)
            {
                UEC2SCmd.TitleSelect(0, m_Info.id);
            }
            else
            {
                // An unusable title sends nothing and shows a localised error notice.
                UEGlobal.ShowNotify(UEGlobal.GetString("TITLE_ERRO_HAVE"), DlgTipMan.MessageType.ERROR, false);
            }
        }
    }

    private void UnloadBtnOnClick()
    {
        if (m_Info != null && m_Info.isUsing)
        {
            // Sends 0 in place of a title id, and only while the shown title is in use.
            UEC2SCmd.TitleSelect(0, 0);
        }
    }

    private void HideBtnOnClick()
    {
        // Sends the same request as the unload button.
        if (m_Info != null && m_Info.isUsing)
        {
            UEC2SCmd.TitleSelect(0, 0);
        }
    }

    #endregion
}
