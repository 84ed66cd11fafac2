/*
 * Shows the host player's marriage panel: the couple's names and head icons, a browsable list of
 * marriage titles with their skills, the affection progress bar with the ring icon, and divorce
 * buttons that depend on the marriage state. OnInit wires the buttons, creates a one-second
 * counter and starts browsing at the title matching the current marriage level, then OnShow fills
 * progress and button state. RefreshMarryInfo draws the browsed title and drives SkillGridView
 * through SkillCellCreate, which reads mCurMarriageInfo and mMarryIndex, so those must be set
 * first. While a divorce is pending, Tick reruns SetForceInfo about once a second to refresh the
 * countdown labels and the force button. Each divorce action ends in UEC2SDlv.DivorceOper with an
 * operation code.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class DlgMarriageInfo : DlgPanel
{
    #region UIMember
    public DlgButton DivoceBtn;                                  // 离婚
    public DlgButton RevokeBtn;                                 // 撤销
    public DlgButton ConfirmBtn;                                // 确认
    public DlgButton ForceBtn;                                  // 强制离婚

    public UILabel SenderForceLabel;                            // 单方面离婚中提示
    public UILabel ReceiverForceLabel;                          // 单方面离婚被动的提示

    public UILabel HusbandNameLabel;                            // 夫君名字
    public UILabel WifeNameLable;                               // 妻子名字
    public UISprite HusbandIcon;                                // 夫君头像
    public UISprite WifeIcon;                                   // 妻子头像

    public UILabel MarryNameLabel;                              // 称号
    public DlgButton PreBtn;                                    //  前一级
    public DlgButton NextBtn;                                   // 后一级
    public DlgGridView SkillGridView;                           // 技能描述

    public UISprite MarryProgressSp;                            // 进度条
    public UILabel MarryProLabel;                               // 进度
    public UISprite RingSp;                                     // 戒指

    public DlgButton HelpBtn;                                   // 帮助
    #endregion

    UEHostPlayer mHostPlayer = null;                            // 人物
    UEHostMarry mHostMarry = null;                              // 结婚信息
    UECounter mCounter = null;                                  // 计时器
    /// <summary>
    /// Zero-based index into the title list from UIDataUtil.GetLstMarriageInfo; it only changes
    /// through the previous and next buttons after init.
    /// </summary>
    int mMarryIndex = 0;                                        // 记录查看的称号
    UIDataMarriageInfo mCurMarriageInfo = null;                 // 当前查看的称号信息

    public override void OnInit()
    {
        base.OnInit();

        if (DivoceBtn != null)
        {
            DivoceBtn.SetOnClickCallback(OnDivoceClick);
        }

        if (RevokeBtn != null)
        {
            RevokeBtn.SetOnClickCallback(OnRevokeClick);
        }

        if (ConfirmBtn != null)
        {
            ConfirmBtn.SetOnClickCallback(OnConfirmClick);
        }

        if (ForceBtn != null)
        {
            ForceBtn.SetOnClickCallback(OnForceClick);
        }

        if (PreBtn != null)
        {
            PreBtn.SetOnClickCallback(OnPreClick);
        }

        if (NextBtn != null)
        {
            NextBtn.SetOnClickCallback(OnNextClick);
        }

        if (HelpBtn != null)
        {
            HelpBtn.SetOnClickCallback(OnHelpClick);
        }

        // Tick feeds the counter elapsed milliseconds, so a period of 1000 reruns SetForceInfo
        // roughly once per second.
        mCounter = new UECounter();
        mCounter.period = 1000;
        mHostPlayer = UEGlobal.GetHostPlayer();
        mHostMarry = UEGlobal.GetHostMerry();

        if (mHostMarry != null)
        {
            // Levels start at 1 and the title list at 0, so level 3 starts browsing at index 2; a
            // level of 0 gives -1, and RefreshMarryInfo then returns without drawing anything.
            mMarryIndex = mHostMarry.GetCurMarryLv()-1;
            RefreshMarryInfo();
        }
    }

    public override void OnShow()
    {
        base.OnShow();

        RefreshMarryState();
    }

    /// <summary>
    /// 刷新称号（基本）
    /// </summary>
    public void RefreshMarryInfo()
    {
        List<UIDataMarriageInfo> lstMarriageInfo = UIDataUtil.GetLstMarriageInfo();

        // On missing data or an out-of-range index the view and mCurMarriageInfo keep their
        // previous contents.
        if (mHostMarry == null || mHostMarry.CoupleInfo == null || lstMarriageInfo == null || mMarryIndex < 0 || mMarryIndex >= lstMarriageInfo.Count)
        {
            return;
        }

        mCurMarriageInfo = lstMarriageInfo[mMarryIndex];

        if (MarryNameLabel != null)
        {
            MarryNameLabel.text = mCurMarriageInfo.MarryName;
        }
   

        if (PreBtn != null)
        {
            // Arrows hide at the ends of the list: with 5 titles, index 0 hides the previous
            // button and index 4 hides the next button.
            PreBtn.Show(mMarryIndex > 0);
        }

        if (NextBtn != null)
        {
            NextBtn.Show(mMarryIndex < (lstMarriageInfo.Count-1));
        }

        // Counts the non-empty skill names; SkillCellCreate maps cell n to skill slot n+1, so the
        // count decides how many of slots 1 to 4 are shown, in order.
        int skillNum = 0;
        if (!string.IsNullOrEmpty(mCurMarriageInfo.SKillName1))
        {
            skillNum++;
        }
        if (!string.IsNullOrEmpty(mCurMarriageInfo.SKillName2))
        {
            skillNum++;
        }
        if (!string.IsNullOrEmpty(mCurMarriageInfo.SKillName3))
        {
            skillNum++;
        }
        if (!string.IsNullOrEmpty(mCurMarriageInfo.SKillName4))
        {
            skillNum++;
        }

        if (SkillGridView != null)
        {
            // SkillCellCreate is passed as the per-cell callback, and it reads mCurMarriageInfo,
            // which was set just above.
            SkillGridView.Init(skillNum, SkillCellCreate);
            SkillGridView.UpdateView();
        }

		if(HusbandNameLabel != null)
		{
			// Names are decoded with getString("UNICODE"); the couple data shows the same pair
			// whichever title is being browsed.
			HusbandNameLabel.text = mHostMarry.CoupleInfo.husband_name.getString("UNICODE");
		}
		
		if(HusbandIcon != null)
		{
			HusbandIcon.spriteName = UEPlayerUtil.GetHeadIcon(mHostMarry.CoupleInfo.husband_prof, mHostMarry.CoupleInfo.husband_gender);
		}

		if(WifeNameLable != null)
		{
			WifeNameLable.text = mHostMarry.CoupleInfo.wife_name.getString("UNICODE");
		}
		
		if(WifeIcon != null)
		{
			WifeIcon.spriteName = UEPlayerUtil.GetHeadIcon(mHostMarry.CoupleInfo.wife_prof, mHostMarry.CoupleInfo.wife_gender);
		}
    }

    private void SkillCellCreate(DlgGridCell cell, int index)
    {
        string skillName = string.Empty;
        string skillIcon = string.Empty;
        string skillDes = string.Empty;

        if (index == 0)
        {
            skillName = mCurMarriageInfo.SKillName1;
            skillIcon = mCurMarriageInfo.SkillIcon1;
            skillDes = mCurMarriageInfo.SkillDesc1;
        }
        if (index == 1)
        {
            skillName = mCurMarriageInfo.SKillName2;
            skillIcon = mCurMarriageInfo.SkillIcon2;
            skillDes = mCurMarriageInfo.SkillDesc2;
        }
        if(index == 2)
        {
            skillName = mCurMarriageInfo.SKillName3;
            skillIcon = mCurMarriageInfo.SkillIcon3;
            skillDes = mCurMarriageInfo.SkillDesc3;
        }
        if(index == 3)
        {
            skillName = mCurMarriageInfo.SKillName4;
            skillIcon = mCurMarriageInfo.SkillIcon4;
            skillDes = mCurMarriageInfo.SkillDesc4;
        }

        // The skill name is a format template whose {0} becomes the browsed title's 1-based level,
        // e.g. index 2 gives 3.
        skillName = string.Format(skillName, mMarryIndex + 1);
        //  技能名称
        UILabel labelName = cell.GetCellComponent<UILabel>(0);
        if (labelName != null)
        {
            labelName.text = skillName;
        }

        // 技能图标
        UISprite spriteSkill = cell.GetCellComponent<UISprite>(1);
        if (spriteSkill != null)
        {
            spriteSkill.spriteName = skillIcon;
        }

        // 描述
        UILabel labelDes = cell.GetCellComponent<UILabel>(2);
        if (labelDes != null)
        {
            labelDes.text = skillDes;
        }
    }

    /// <summary>
    /// 刷新状态
    /// </summary>
    public void RefreshMarryState()
    {
        if (mHostPlayer == null || mHostMarry == null)
        {
            return;
        }

        // 当前进度 当前等级, 最高等级, 当前友好度

        int curMarryLv = mHostMarry.GetCurMarryLv();    // 当前等级
        int MaxMarryLv = mHostMarry.GetMaxMarryLv();     // 最大等级
        int curMarryRepu = mHostMarry.GetCurMarryRepu(); // 当前友好度

        int curSection = 0;                           // 进度开始
        int curEndSection = 0;                        // 进度结束

        // Fills the start and end of the level's affection range; only the end is used, as the
        // denominator.
        mHostMarry.GetMarrySection(curMarryLv, ref curSection, ref curEndSection);

        if (MarryProLabel != null)
        {
            // For example affection 150 with a section end of 300 shows "150/300" and a bar fill
            // of 0.5.
            MarryProLabel.text = curMarryRepu + "/" + curEndSection;
        }

        // Skipped when the end is 0 so the fill is never a division by zero; the bar then keeps
        // its old fill.
        if (MarryProgressSp != null && curEndSection != 0)
        {
            MarryProgressSp.fillAmount = (float)curMarryRepu / curEndSection;
        }

        // Married: only the divorce button shows, and the force button and both countdown labels
        // are hidden. In any state other than married or in divorce, no button or label is changed
        // here.
        if (mHostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.MARRIED)// 结婚
        {
            if (DivoceBtn != null)
            {
                DivoceBtn.Show(true);
            }

            if (RevokeBtn != null)
            {
                RevokeBtn.Show(false);
            }

            if (ConfirmBtn != null)
            {
                ConfirmBtn.Show(false);
            }

            if (ForceBtn != null)
            {
                ForceBtn.Show(false);
            }

            if (ReceiverForceLabel != null)
            {
                ReceiverForceLabel.gameObject.SetActive(false);
            }

            if (SenderForceLabel != null)
            {
                SenderForceLabel.gameObject.SetActive(false);
            }
        }
        else if (mHostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.INDIVORCE)// 离婚中
        {

            // 判断当前player是否是离婚发起者
            if (mHostMarry.CoupleInfo != null && mHostMarry.CoupleInfo.divorce_sponser == mHostPlayer.CID)
            {
                // The player who started the divorce sees only the revoke button, the partner sees
                // only the confirm button.
                if (DivoceBtn != null)
                {
                    DivoceBtn.Show(false);
                }

                if (RevokeBtn != null)
                {
                    RevokeBtn.Show(true);
                }

                if (ConfirmBtn != null)
                {
                    ConfirmBtn.Show(false);
                }

            }
            else
            {
                if (DivoceBtn != null)
                {
                    DivoceBtn.Show(false);
                }

                if (RevokeBtn != null)
                {
                    RevokeBtn.Show(false);
                }

                if (ConfirmBtn != null)
                {
                    ConfirmBtn.Show(true);
                }
            }

            // The force button and countdown labels depend on the remaining time, so they are set
            // by SetForceInfo, which Tick also calls.
            SetForceInfo();
        }


        // 戒指
        MARRIED_CONFIG marryConfig = UEDataUtil.GetMarryConfig();
        if (marryConfig != null)
        {
            // Ring stage uses level minus one; a level of 0 or one past the configured stages
            // leaves the ring sprite unchanged.
            int stageIndex = curMarryLv - 1;    // 当前阶段
            int ringId = 0;                     // 当前戒指Id
            if (stageIndex >= 0 && stageIndex < marryConfig.stages.Length)
            {
                ringId = marryConfig.stages[stageIndex].ring_id;
                if (RingSp != null)
                {
                    RingSp.spriteName = UIUtility.GetIconName((uint)ringId);
                }
            }
        }
    }

    protected override void Tick()
    {
        base.Tick();

        // The counter only advances while divorcing, so the countdown stops updating once the
        // state changes.
        if (mCounter != null && mHostPlayer != null && mHostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.INDIVORCE)
        {
            // Time.deltaTime is in seconds; multiplying by 1000 gives the milliseconds the counter
            // period is measured in.
            uint delta = (uint)(Time.deltaTime * 1000);

            if (mCounter.IncCounter(delta))
            {
                // Restarts the counter after each elapsed period so the next refresh comes a
                // period later.
                mCounter.Reset(false);

                SetForceInfo();
            }
        }
    }

    /// <summary>
    /// 设置离婚时间
    /// </summary>
    private void SetForceInfo()
    {
        if (mHostPlayer == null || mHostMarry == null || mHostMarry.CoupleInfo == null)
        {
            return;
        }

        if (mHostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.INDIVORCE)
        {
            bool isSender = false;          // 是否是离婚发起者

            // 判断当前player是否是离婚发起者
            if (mHostMarry.CoupleInfo != null && mHostMarry.CoupleInfo.divorce_sponser == mHostPlayer.CID)
            {
               isSender = true;
            }

            int curTime = UEGlobal.GetGame().GetServGMTTime();
            // Remaining time is the divorce deadline minus the server's current time; e.g. a
            // deadline of 1000 at time 940 leaves 60, and a negative value means the deadline has
            // passed.
            int offTime = (int)(mHostMarry.CoupleInfo.divorce_timeout - curTime);
            string timeString = UIUtility.TimeLengthToString(offTime);

            // The partner never gets the force button; their countdown shows until the deadline
            // passes, then hides.
            if (!isSender)
            {
                if (ForceBtn != null)
                {
                    ForceBtn.Show(false);
                }

                if (SenderForceLabel != null)
                {
                    SenderForceLabel.gameObject.SetActive(false);
                }

                if (offTime < 0)// 时间结束
                {
                    if (ReceiverForceLabel != null)
                    {
                        ReceiverForceLabel.gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (ReceiverForceLabel != null)
                    {
                        ReceiverForceLabel.gameObject.SetActive(true);

                        ReceiverForceLabel.text = string.Format(UEGlobal.GetString("DIVORE_RECEIVE_TIME"), timeString);
                    }
                }

            }
            else
            {
                if (ReceiverForceLabel != null)
                {
                    ReceiverForceLabel.gameObject.SetActive(false);
                }

                // The initiator sees a countdown before the deadline and the force button after
                // it; a remaining time of exactly 0 still counts as before the deadline.
                if (offTime < 0)
                {
                    if (ForceBtn != null)
                    {
                        ForceBtn.Show(true);
                    }

                    if (SenderForceLabel != null)
                    {
                        SenderForceLabel.gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (ForceBtn != null)
                    {
                        ForceBtn.Show(false);
                    }

                    if (SenderForceLabel != null)
                    {
                        SenderForceLabel.gameObject.SetActive(true);

                        SenderForceLabel.text = string.Format(UEGlobal.GetString("DIVORE_SENDER_TIME"), timeString);
                    }
                }
            }
        }
    }

    // 离婚
    private void OnDivoceClick()
    {
        // Asks for confirmation first; DivorceHandler acts only on the OK button.
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, UEGlobal.GetString("DIVORCE_POPUP"), UEGlobal.GetString("DIVORCE"), DivorceHandler);
    }

    private void DivorceHandler(  DlgMsgBox.MB_BUTTON whichBtn, System.Object info1, System.Object info2, System.Object info3 )
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            // Code 0 starts a divorce.
            UEC2SDlv.DivorceOper(0);
        }     
    }

    // 撤销
    private void OnRevokeClick()
    {
        // Revoking sends code 1 at once, with no confirmation dialog.
        UEC2SDlv.DivorceOper(1);
    }

    // 确认
    private void OnConfirmClick()
    {
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, UEGlobal.GetString("DIVORE_COMFIRM"), UEGlobal.GetString("DIVORCE"), ConfirmHandler);
    }

    private void ConfirmHandler( DlgMsgBox.MB_BUTTON whichBtn, System.Object info1, System.Object info2, System.Object info3 )
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            // The partner's confirmation sends code 2, the same code the initiator's force divorce
            // sends.
            UEC2SDlv.DivorceOper(2);
        }     
    }

    // 强制离婚
    private void OnForceClick()
    {
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, UEGlobal.GetString("DIVORE_FROCE"), UEGlobal.GetString("DIVORCE"), ForceHandler);
    }

    private void ForceHandler( DlgMsgBox.MB_BUTTON whichBtn, System.Object info1, System.Object info2, System.Object info3 )
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            // Force divorce shares code 2 with the partner's confirmation, after its own prompt
            // text.
            UEC2SDlv.DivorceOper(2);
        }     
    }

    //　点击前一级
    private void OnPreClick()
    {
        // Browsing changes only the shown title and skills; progress and state stay tied to the
        // real level.
        if (mMarryIndex > 0)
        {
            mMarryIndex--;
            RefreshMarryInfo();
        }
    }

    //　点击后一级
    private void OnNextClick()
    {
        List<UIDataMarriageInfo> lstMarriageInfo = UIDataUtil.GetLstMarriageInfo();

        // The list is fetched again to bound the index, matching the check RefreshMarryInfo makes.
        if (lstMarriageInfo != null && mMarryIndex < (lstMarriageInfo.Count -1))
        {
            mMarryIndex++;
            RefreshMarryInfo();
        }
    }
	
	private void OnHelpClick()
	{
		UEGlobal.GetUIMan().OpenDialog<DlgMarriageInfoHelp>();
	}
}
