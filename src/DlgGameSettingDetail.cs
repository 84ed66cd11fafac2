/*
 * Shows and edits the player's game options on one panel. OnInit binds a click handler to each
 * control that is present, then calls ResetView to draw every control from the object returned by
 * UEGlobal.GetConfig(). Each switch handler reads the current GameSet or SysSet flag and branches
 * on it. It resets the button's tween in group animGroup with the old value, plays it with the new
 * value, and only then writes the flipped flag back. Check boxes flip their flag in config and
 * then update the box. The config object is the only state shared between the handlers and
 * ResetView.
 */
using UnityEngine;


internal class DlgGameSettingDetail : DlgPanel
{
    /// <summary>
    /// These public references are serialized on the prefab and any of them may be left unassigned,
    /// which is why OnInit and ResetView check each one for null before use.
    /// </summary>
    public DlgButton autoRebornBtn;
    public DlgButton autoFatigueClearBtn;
    public DlgButton autoMatchOKBtn;
    public DlgCheckBox AOESkillBtn;
    public DlgCheckBox breakSkillBtn;
    public DlgCheckBox defenseSkillBtn;
    public DlgCheckBox bigSkillBtn;
    public DlgButton teamInvitedBtn;
    public DlgButton teamVoiceBtn;
    public DlgButton friendInvitedBtn;
    public DlgButton autoPlayLeagueBtn;
    public DlgButton autoPlayWorldBtn;
    /// <summary>
    /// Being private, this field is not filled from the inspector, so OnInit looks the button up by
    /// hierarchy path instead.
    /// </summary>
    private DlgButton Set3DtouchBtn;

    //普遍使用的动画组合
    public int animGroup = 4; //文件修改，这个值需要和互斥的组对应

    /// <summary>
    /// Handlers are attached only to controls that exist, which is what lets the click handlers
    /// below use their button without a null check. ResetView runs last, so the controls start in
    /// the state stored in config.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        if (autoRebornBtn != null)
            autoRebornBtn.SetOnClickCallback(autoRebornBtnOnclick);
        if (autoFatigueClearBtn != null)
            autoFatigueClearBtn.SetOnClickCallback(autoFatigueClearBtnOnclick);

        if (autoMatchOKBtn != null)
            autoMatchOKBtn.SetOnClickCallback(autoMatchOKBtnOnclick);

        if (AOESkillBtn != null)
            AOESkillBtn.SetOnClickCallback(AOESkillBtnOnclick);
        if (breakSkillBtn != null)
            breakSkillBtn.SetOnClickCallback(breakSkillBtnOnclick);
        if (defenseSkillBtn != null)
            defenseSkillBtn.SetOnClickCallback(defenseSkillBtnOnclick);
        if (bigSkillBtn != null)
            bigSkillBtn.SetOnClickCallback(bigSkillBtnOnclick);

        if(teamInvitedBtn != null)
            teamInvitedBtn.SetOnClickCallback(teamInvitedBtnOnclick);

        if (teamVoiceBtn != null)
            teamVoiceBtn.SetOnClickCallback(teamVoiceBtnOnclick);

        if (autoPlayLeagueBtn != null)
            autoPlayLeagueBtn.SetOnClickCallback(leagueVoiceBtnOnclick);

        if (autoPlayWorldBtn != null)
            autoPlayWorldBtn.SetOnClickCallback(worldVoiceBtnOnclick);

        if (friendInvitedBtn != null)
            friendInvitedBtn.SetOnClickCallback(friendInvitedBtnOnclick);

        //3DTouch switch
        if (Set3DtouchBtn == null)
        {
            // Transform.Find returns null when the path is missing; the switch is then left
            // out. The path must match the prefab hierarchy exactly.
            Transform sw3DTouchBtn = transform.Find("AnchorCenter/setting/Interaction/3DtouchSwitch/SelectChange/Button");
            // GetComponent returns null when the found object has no DlgButton, so the switch can
            // still be absent after this. Both the callback binding and ResetView skip it in that
            // case.
            Set3DtouchBtn = sw3DTouchBtn != null ? sw3DTouchBtn.GetComponent<DlgButton>() : null;
            if (Set3DtouchBtn != null)
            {
                Set3DtouchBtn.SetOnClickCallback(Set3DtouchBtnOnclick);
            }
        }

        ResetView();
    }

    /// <summary>
    /// Pushes the stored config into every control without playing a tween. Each switch's tween is
    /// reset with the negation of its flag, and each check box is set straight from its flag.
    /// Example: with autoReborn true, the reborn button's tween is reset with false. The method is
    /// public, so it can be called again to resync after the config changes elsewhere.
    /// </summary>
    public void ResetView()
    {
		if(autoRebornBtn != null)
			UEUITools.ResetTween(autoRebornBtn.gameObject, animGroup, !UEGlobal.GetConfig().GameSet.autoReborn);

        if (autoFatigueClearBtn != null)
            UEUITools.ResetTween(autoFatigueClearBtn.gameObject, animGroup, !UEGlobal.GetConfig().GameSet.autoFatigueClear);

        if (autoMatchOKBtn != null)
            UEUITools.ResetTween(autoMatchOKBtn.gameObject, animGroup, !UEGlobal.GetConfig().GameSet.autoMatchOk);

        if (teamInvitedBtn != null)
            UEUITools.ResetTween(teamInvitedBtn.gameObject, animGroup, !UEGlobal.GetConfig().GameSet.teamInvited);

        if (teamVoiceBtn != null)
            UEUITools.ResetTween(teamVoiceBtn.gameObject, animGroup, !UEGlobal.GetConfig().GameSet.autoPlayTeamVoice);

        if (autoPlayLeagueBtn != null)
            UEUITools.ResetTween(autoPlayLeagueBtn.gameObject, animGroup, !UEGlobal.GetConfig().GameSet.autoPlayLeagueVoice);

        if (autoPlayWorldBtn != null)
            UEUITools.ResetTween(autoPlayWorldBtn.gameObject, animGroup, !UEGlobal.GetConfig().GameSet.autoPlayWorldVoice);

        if (friendInvitedBtn != null)
            UEUITools.ResetTween(friendInvitedBtn.gameObject, animGroup, !UEGlobal.GetConfig().GameSet.friendInvited);

        //왘린관밑넀董럿쀼section
        if (Set3DtouchBtn != null && UEGlobal.GetConfig() != null)
        {
            // The 3D touch switch reads SysSet rather than GameSet, and this block is skipped when
            // GetConfig() returns null.
            UEUITools.ResetTween(Set3DtouchBtn.gameObject, animGroup, !UEGlobal.GetConfig().SysSet.Set3DTouch);
        }

        // Check boxes take the flag value directly through SetChecked rather than through a tween.
        if (AOESkillBtn != null)
            AOESkillBtn.SetChecked(UEGlobal.GetConfig().GameSet.useAOESkill);

        if (breakSkillBtn != null)
            breakSkillBtn.SetChecked(UEGlobal.GetConfig().GameSet.useBreakSkill);

        if (defenseSkillBtn != null)
            defenseSkillBtn.SetChecked(UEGlobal.GetConfig().GameSet.useDefenseSkill);

        if (bigSkillBtn != null)
            bigSkillBtn.SetChecked(UEGlobal.GetConfig().GameSet.useBurstSkill);
    }

    /// <summary>
    /// Requires VIP level 6 or higher, and missing VIP info counts as level 0. Example: at VipLevel
    /// 5 the VIP_LEVEL_SIX_LIMIT notice is shown and the method returns with the flag and the tween
    /// untouched; VipLevel 6 falls through to the toggle.
    /// </summary>
    public void autoFatigueClearBtnOnclick()
    {
        int vipLevel = UEGlobal.GetVipInfo() == null ? 0 : UEGlobal.GetVipInfo().VipLevel;
        if (vipLevel < 6)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("VIP_LEVEL_SIX_LIMIT"), DlgTipMan.MessageType.ERROR);
            return;
        }
        // The branch is chosen from the value before the click, and the flag is written after both
        // tween calls. Reset therefore always gets the old value and play the new one. Example: a
        // stored true resets with true, plays with false, then stores false.
        if (UEGlobal.GetConfig().GameSet.autoFatigueClear)
        {
            UEUITools.ResetTween(autoFatigueClearBtn.gameObject, animGroup, true);
            UEUITools.PlayTween(autoFatigueClearBtn.gameObject, animGroup, false);
            UEGlobal.GetConfig().GameSet.autoFatigueClear = false;
        }
        else
        {
            UEUITools.ResetTween(autoFatigueClearBtn.gameObject, animGroup, false);
            UEUITools.PlayTween(autoFatigueClearBtn.gameObject, animGroup, true);
            UEGlobal.GetConfig().GameSet.autoFatigueClear = true;
        }
    }

    /// <summary>
    /// Uses the same toggle sequence as autoFatigueClearBtnOnclick without the VIP gate: reset with
    /// the old value, play with the new value, then store the new value.
    /// </summary>
    public void autoMatchOKBtnOnclick()
    {
        if (UEGlobal.GetConfig().GameSet.autoMatchOk)
        {
            UEUITools.ResetTween(autoMatchOKBtn.gameObject, animGroup, true);
            UEUITools.PlayTween(autoMatchOKBtn.gameObject, animGroup, false);
            UEGlobal.GetConfig().GameSet.autoMatchOk = false;
        }
        else
        {
            UEUITools.ResetTween(autoMatchOKBtn.gameObject, animGroup, false);
            UEUITools.PlayTween(autoMatchOKBtn.gameObject, animGroup, true);
            UEGlobal.GetConfig().GameSet.autoMatchOk = true;
        }
    }

    /// <summary>
    /// Toggles autoReborn with the same reset, play and store order, so the branch is based on the
    /// value from before the click.
    /// </summary>
    public void autoRebornBtnOnclick()
    {
        if (UEGlobal.GetConfig().GameSet.autoReborn)
        {
            UEUITools.ResetTween(autoRebornBtn.gameObject, animGroup, true);
            UEUITools.PlayTween(autoRebornBtn.gameObject, animGroup, false);
            UEGlobal.GetConfig().GameSet.autoReborn = false;
        }
        else
        {
            UEUITools.ResetTween(autoRebornBtn.gameObject, animGroup, false);
            UEUITools.PlayTween(autoRebornBtn.gameObject, animGroup, true);
            UEGlobal.GetConfig().GameSet.autoReborn = true;
        }
    }

    /// <summary>
    /// The flag is flipped in config first, and the box is updated after the write.
    /// </summary>
    public void AOESkillBtnOnclick()
    {
        if (AOESkillBtn != null)
        {
            UEGlobal.GetConfig().GameSet.useAOESkill = !UEGlobal.GetConfig().GameSet.useAOESkill;
            AOESkillBtn.SetChecked(!UEGlobal.GetConfig().GameSet.useAOESkill);
        }
    }

    /// <summary>
    /// Follows the same flip-then-update order as AOESkillBtnOnclick, for useBreakSkill.
    /// </summary>
    public void breakSkillBtnOnclick()
    {
        if (breakSkillBtn != null)
        {
            UEGlobal.GetConfig().GameSet.useBreakSkill = !UEGlobal.GetConfig().GameSet.useBreakSkill;
            breakSkillBtn.SetChecked(!UEGlobal.GetConfig().GameSet.useBreakSkill);
        }
    }

    /// <summary>
    /// Follows the same flip-then-update order as AOESkillBtnOnclick, for useDefenseSkill.
    /// </summary>
    public void defenseSkillBtnOnclick()
    {
        if (defenseSkillBtn != null)
        {
            UEGlobal.GetConfig().GameSet.useDefenseSkill = !UEGlobal.GetConfig().GameSet.useDefenseSkill;
            defenseSkillBtn.SetChecked(!UEGlobal.GetConfig().GameSet.useDefenseSkill);
        }
    }

    /// <summary>
    /// Follows the same flip-then-update order as AOESkillBtnOnclick; the bigSkill box maps to the
    /// useBurstSkill flag.
    /// </summary>
    public void bigSkillBtnOnclick()
    {
        if (bigSkillBtn != null)
        {
            UEGlobal.GetConfig().GameSet.useBurstSkill = !UEGlobal.GetConfig().GameSet.useBurstSkill;
            bigSkillBtn.SetChecked(!UEGlobal.GetConfig().GameSet.useBurstSkill);
        }
    }

    /// <summary>
    /// Toggles teamInvited. Like the other switch handlers, it relies on OnInit having registered
    /// it only for a non-null button.
    /// </summary>
    public void teamInvitedBtnOnclick()
    {
        if (UEGlobal.GetConfig().GameSet.teamInvited)
        {
            UEUITools.ResetTween(teamInvitedBtn.gameObject, animGroup, true);
            UEUITools.PlayTween(teamInvitedBtn.gameObject, animGroup, false);
            UEGlobal.GetConfig().GameSet.teamInvited = false;
        }
        else
        {
            UEUITools.ResetTween(teamInvitedBtn.gameObject, animGroup, false);
            UEUITools.PlayTween(teamInvitedBtn.gameObject, animGroup, true);
            UEGlobal.GetConfig().GameSet.teamInvited = true;
        }
    }

    /// <summary>
    /// Toggles autoPlayTeamVoice with the old-value reset, new-value play and then store sequence.
    /// </summary>
    public void teamVoiceBtnOnclick()
    {
        if (UEGlobal.GetConfig().GameSet.autoPlayTeamVoice)
        {
            UEUITools.ResetTween(teamVoiceBtn.gameObject, animGroup, true);
            UEUITools.PlayTween(teamVoiceBtn.gameObject, animGroup, false);
            UEGlobal.GetConfig().GameSet.autoPlayTeamVoice = false;
        }
        else
        {
            UEUITools.ResetTween(teamVoiceBtn.gameObject, animGroup, false);
            UEUITools.PlayTween(teamVoiceBtn.gameObject, animGroup, true);
            UEGlobal.GetConfig().GameSet.autoPlayTeamVoice = true;
        }
    }

    /// <summary>
    /// Bound to autoPlayLeagueBtn; toggles autoPlayLeagueVoice with the same sequence.
    /// </summary>
    public void leagueVoiceBtnOnclick()
    {
        if (UEGlobal.GetConfig().GameSet.autoPlayLeagueVoice)
        {
            UEUITools.ResetTween(autoPlayLeagueBtn.gameObject, animGroup, true);
            UEUITools.PlayTween(autoPlayLeagueBtn.gameObject, animGroup, false);
            UEGlobal.GetConfig().GameSet.autoPlayLeagueVoice = false;
        }
        else
        {
            UEUITools.ResetTween(autoPlayLeagueBtn.gameObject, animGroup, false);
            UEUITools.PlayTween(autoPlayLeagueBtn.gameObject, animGroup, true);
            UEGlobal.GetConfig().GameSet.autoPlayLeagueVoice = true;
        }
    }

    /// <summary>
    /// Bound to autoPlayWorldBtn; toggles autoPlayWorldVoice with the same sequence.
    /// </summary>
    public void worldVoiceBtnOnclick()
    {
        if (UEGlobal.GetConfig().GameSet.autoPlayWorldVoice)
        {
            UEUITools.ResetTween(autoPlayWorldBtn.gameObject, animGroup, true);
            UEUITools.PlayTween(autoPlayWorldBtn.gameObject, animGroup, false);
            UEGlobal.GetConfig().GameSet.autoPlayWorldVoice = false;
        }
        else
        {
            UEUITools.ResetTween(autoPlayWorldBtn.gameObject, animGroup, false);
            UEUITools.PlayTween(autoPlayWorldBtn.gameObject, animGroup, true);
            UEGlobal.GetConfig().GameSet.autoPlayWorldVoice = true;
        }
    }

    /// <summary>
    /// Toggles friendInvited with the same sequence.
    /// </summary>
    public void friendInvitedBtnOnclick()
    {
        if (UEGlobal.GetConfig().GameSet.friendInvited)
        {
            UEUITools.ResetTween(friendInvitedBtn.gameObject, animGroup, true);
            UEUITools.PlayTween(friendInvitedBtn.gameObject, animGroup, false);
            UEGlobal.GetConfig().GameSet.friendInvited = false;
        }
        else
        {
            UEUITools.ResetTween(friendInvitedBtn.gameObject, animGroup, false);
            UEUITools.PlayTween(friendInvitedBtn.gameObject, animGroup, true);
            UEGlobal.GetConfig().GameSet.friendInvited = true;
        }
    }

    /// <summary>
    /// Toggles the SysSet 3D touch flag in the same way as the GameSet switches. It is the only
    /// handler here that then calls ApplySystemSetting.
    /// </summary>
    public void Set3DtouchBtnOnclick()
    {
        if (UEGlobal.GetConfig().SysSet.Set3DTouch)
        {
            UEUITools.ResetTween(Set3DtouchBtn.gameObject, animGroup, true);
            UEUITools.PlayTween(Set3DtouchBtn.gameObject, animGroup, false);
            UEGlobal.GetConfig().SysSet.Set3DTouch = false;
        }
        else
        {
            UEUITools.ResetTween(Set3DtouchBtn.gameObject, animGroup, false);
            UEUITools.PlayTween(Set3DtouchBtn.gameObject, animGroup, true);
            UEGlobal.GetConfig().SysSet.Set3DTouch = true;
        }
        // This call comes after the flag is stored, so the applied settings include the new value;
        // moving it above the branch would apply the old one.
        UEGlobal.GetConfig().ApplySystemSetting(true);
    }
}
