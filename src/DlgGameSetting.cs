/*
 * Settings panel that shows and edits the values held in UEGlobal.GetConfig(). OnShow brings every
 * toggle button's tween and both tab views in line with SysSet and GameSet. Each click handler
 * flips one flag, animates its button, and may apply or save the config. Back-to-town and
 * change-role first run blocking checks and then open an OK/Cancel box whose callback does the
 * work. Tick refreshes a back-town cooldown readout in whole seconds.
 */
using System.Text;
using UnityEngine;

public class DlgGameSetting : DlgPanel
{
    ////////// Members ////////////
    private UECounter mCntUpdate = new UECounter();

    ////////// Components ////////////
    public DlgSimpleTabView TabQuality;
    /// <summary>
    /// The tab index is used directly as the stored target-strategy enum value, and likewise as the
    /// quality level for TabQuality.
    /// </summary>
    public DlgSimpleTabView TabTargetStrategy;
    public DlgButton BtnPower;
    public DlgButton BtnMusic;
    public DlgButton BtnSoundEffect;
    public DlgButton BtnBackTown;
    public DlgButton BtnChangeRole;
    public DlgButton BtnGM;
    public DlgButton BtnMessageSetting;
    public DlgButton Btn3DView;

    public DlgButton BtnJoyStickFollow;
    public DlgButton BtnKeepSkillCam;

    public UILabel LabWaitingTime;
    public GameObject WaitingSprite;
    public DlgButton BtnLogout;


    /// <summary>
    /// Tween group animated on each toggle button to show its on/off state; one group ID is shared
    /// by all of these buttons.
    /// </summary>
    public int animGroup = 4;

    ////////// delegate/callback function //////////
    public override void OnInit()
    {
        base.OnInit();
        // The counter fills after accumulating 1000 of RealTickTime, at which point Tick refreshes
        // the cooldown label and resets it.
        mCntUpdate.period = 1000;
        mCntUpdate.Reset(true);

        if (TabQuality != null)
        {
            TabQuality.Init(OnQualityTabCallback);
        }
        if (TabTargetStrategy != null)
        {
            TabTargetStrategy.Init(OnTargetStrategyTabCallback);
        }

        if (BtnPower != null)
        {
            BtnPower.SetOnClickCallback(OnClickPower);
        }
        if (BtnMusic != null)
        {
            BtnMusic.SetOnClickCallback(OnClickMusicCheck);
        }
        if (BtnSoundEffect != null)
        {
            BtnSoundEffect.SetOnClickCallback(OnClickSoundCheck);
        }
        if (BtnBackTown != null)
        {
            BtnBackTown.SetOnPressUpCallback(OnBackToTownPressUp);
        }
        if (BtnChangeRole != null)
        {
            BtnChangeRole.SetOnPressUpCallback(OnChangeRolePressUp);
        }
        if (BtnGM != null)
        {
            BtnGM.SetOnPressUpCallback(OnClickGM);
        }
        if (BtnMessageSetting != null)
        {
            BtnMessageSetting.SetOnPressUpCallback(OnClickMessage);
        }
        if (Btn3DView != null)
        {
            Btn3DView.SetOnPressUpCallback(OnClick3DView);
        }
        if (BtnJoyStickFollow != null)
        {
            BtnJoyStickFollow.SetOnPressUpCallback(OnClickJoyStickFollow);
        }
        if (BtnKeepSkillCam != null)
        {
            BtnKeepSkillCam.SetOnPressUpCallback(OnClickKeepSkillCam);
        }
        if (BtnLogout != null)
        {
            // District config decides whether this button is wired to contact-us or to logout;
            // only one of the two callbacks is set.
            if ( UEDistrictConf.IsLogoutBtnUsedForContactUs() )
            {
                BtnLogout.SetOnClickCallback(OnClickContactUs);
            }
            else
            {
                BtnLogout.SetOnClickCallback(OnClickLogout);
            }
        }
        
    }

    //
    // stuffs to be done when the dialog pops up
    //
    public override void OnShow()
    {
        base.OnShow();

        UpdateSettingShow();        // 刷新对应的显示
    }


    //
    // Update setting show
    //
    public void UpdateSoundSetting()
    {
        // Music off resets the tween with true and music on with false. Only these two sound
        // buttons pass the extra trailing true to ResetTween.
        if (BtnMusic != null)         // 音乐
        {
            if (UEGlobal.GetConfig().SysSet.MusicOpen == false)
            {
                UEUITools.ResetTween(BtnMusic.gameObject, animGroup, true, true);
            }
            else
            {
                UEUITools.ResetTween(BtnMusic.gameObject, animGroup, false, true);
            }
        }

        if (BtnSoundEffect != null)         // 音效
        {
            if (UEGlobal.GetConfig().SysSet.SoundOpen == false)
            {
                UEUITools.ResetTween(BtnSoundEffect.gameObject, animGroup, true, true);
            }
            else
            {
                UEUITools.ResetTween(BtnSoundEffect.gameObject, animGroup, false, true);
            }
        }
    }

    /// <summary>
    /// Syncs each control to the stored config using ResetTween rather than PlayTween; the tabs are
    /// selected with false passed to SelectCell.
    /// </summary>
    private void UpdateSettingShow()
    {
        if (BtnPower != null)         // 省电
        {
            if (UEGlobal.GetConfig().SysSet.FastMode == false)
            {
                UEUITools.ResetTween(BtnPower.gameObject, animGroup, true);
            }
            else
            {
                UEUITools.ResetTween(BtnPower.gameObject, animGroup, false);
            }
        }

        UpdateSoundSetting();            // 音乐音效

        if (Btn3DView != null)         // 3D视角
        {
            if (UEGlobal.GetConfig().GameSet.isGameCam2DMode == true)
            {
                UEUITools.ResetTween(Btn3DView.gameObject, animGroup, true);
            }
            else
            {
                UEUITools.ResetTween(Btn3DView.gameObject, animGroup, false);
            }
        }

        if (TabQuality != null)           // 画质
        {
            TabQuality.UpdateView();
            // GeneralLevel serves as the tab index; OnQualityTabCallback passes the tab index back
            // to SetGeneralSettingLvl, so tab order must match the level numbering.
            TabQuality.SelectCell(UEGlobal.GetConfig().SysSet.GeneralLevel, false);
        }

        if (TabTargetStrategy != null)           // 目标选择策略
        {
            TabTargetStrategy.UpdateView();
            // The enum is cast to int for the tab index and OnTargetStrategyTabCallback casts it
            // back, so tab order must follow the enum values.
            TabTargetStrategy.SelectCell((int)(UEGlobal.GetConfig().SysSet.targetStrategy), false);
        }

        #region 摇杆和技能镜头
        if (BtnJoyStickFollow != null)        // 跟随摇杆
        {
            if (UEGlobal.GetConfig().GameSet.joyStickFollow == true)
            {
                UEUITools.ResetTween(BtnJoyStickFollow.gameObject, animGroup, true);
            }
            else
            {
                UEUITools.ResetTween(BtnJoyStickFollow.gameObject, animGroup, false);
            }
        }

        if (BtnKeepSkillCam != null)         // 释放技能时镜头保持不变
        {
            if (UEGlobal.GetConfig().GameSet.modifyCamWhenCastSkill == true)
            {
                UEUITools.ResetTween(BtnKeepSkillCam.gameObject, animGroup, true);
            }
            else
            {
                UEUITools.ResetTween(BtnKeepSkillCam.gameObject, animGroup, false);
            }
        }
        #endregion


        if (BtnJoyStickFollow != null)        // 跟随摇杆
        {
            if (UEGlobal.GetConfig().GameSet.joyStickFollow == false)
            {
                UEUITools.ResetTween(BtnJoyStickFollow.gameObject, animGroup, true);
            }
            else
            {
                UEUITools.ResetTween(BtnJoyStickFollow.gameObject, animGroup, false);
            }
        }

        if (BtnKeepSkillCam != null)         // 释放技能时镜头保持不变
        {
            if (UEGlobal.GetConfig().GameSet.modifyCamWhenCastSkill == false)
            {
                UEUITools.ResetTween(BtnKeepSkillCam.gameObject, animGroup, true);
            }
            else
            {
                UEUITools.ResetTween(BtnKeepSkillCam.gameObject, animGroup, false);
            }
        }
    }

    ////////// events handler //////////
    private void OnClickPower()
    {
        // Shared toggle pattern: reset the tween using the current state's flag, play it with the
        // opposite flag, then flip the config value. After FastMode changes, both the system
        // settings and the level sound settings are reapplied.
        if (UEGlobal.GetConfig().SysSet.FastMode == true)
        {
            UEUITools.ResetTween(BtnPower.gameObject, animGroup, true);

            UEUITools.PlayTween(BtnPower.gameObject, animGroup, false);

            UEGlobal.GetConfig().SysSet.FastMode = false;
        }
        else
        {
            UEUITools.ResetTween(BtnPower.gameObject, animGroup, false);

            UEUITools.PlayTween(BtnPower.gameObject, animGroup, true);

            UEGlobal.GetConfig().SysSet.FastMode = true;
        }
        UEGlobal.GetConfig().ApplySystemSetting();
        UEGlobal.GetConfig().ApplyLevelSoundSetting();
    }
    
    

    public void OnBackTownCallBack(DlgMsgBox.MB_BUTTON btn, object info1 = null, object info2 = null, object info3 = null)
    {
        // Only OK acts. All panels close, and CmdBackTown is sent from the callback given to the
        // back-town progress descriptor's Show rather than right here. If no descriptor is found,
        // no command is sent.
        if (btn == DlgMsgBox.MB_BUTTON.OK)
        {
            DlgPanel.CloseAll();

            UEProgressDescriptorBase d = DlgProgressBar.GetDescriptorByType(DlgProgressBar.DlgProgressType.BackTown);
            if (d != null)
            {
                d.Show(0.0f, 5.0f, true, true, () =>
                {
                    UEC2SCmd.CmdBackTown();
                });
            }
        }
    }

    private void OnClickMusicCheck()
    {
        if (UEGlobal.GetConfig().SysSet.MusicOpen == true)
        {
            UEUITools.ResetTween(BtnMusic.gameObject, animGroup, true);

            UEUITools.PlayTween(BtnMusic.gameObject, animGroup, false);

            UEGlobal.GetConfig().SysSet.MusicOpen = false;
        }
        else
        {
            UEUITools.ResetTween(BtnMusic.gameObject, animGroup, false);

            UEUITools.PlayTween(BtnMusic.gameObject, animGroup, true);

            UEGlobal.GetConfig().SysSet.MusicOpen = true;
        }
        // Only the system settings are reapplied for music; the level sound settings are left
        // untouched.
        UEGlobal.GetConfig().ApplySystemSetting();
    }

    private void OnClickSoundCheck()
    {
        if (UEGlobal.GetConfig().SysSet.SoundOpen == true)
        {
            UEUITools.ResetTween(BtnSoundEffect.gameObject, animGroup, true);

            UEUITools.PlayTween(BtnSoundEffect.gameObject, animGroup, false);

            UEGlobal.GetConfig().SysSet.SoundOpen = false;
        }
        else
        {
            UEUITools.ResetTween(BtnSoundEffect.gameObject, animGroup, false);

            UEUITools.PlayTween(BtnSoundEffect.gameObject, animGroup, true);

            UEGlobal.GetConfig().SysSet.SoundOpen = true;
        }

        UEGlobal.GetConfig().ApplySystemSetting();
    }
    private void OnClickJoyStickFollow()
    {
        // Flips the follow flag and its tween the same way as the other toggles; nothing is saved
        // here.
        if (UEGlobal.GetConfig().GameSet.joyStickFollow == true)
        {
            UEUITools.ResetTween(BtnJoyStickFollow.gameObject, animGroup, true);

            UEUITools.PlayTween(BtnJoyStickFollow.gameObject, animGroup, false);

            UEGlobal.GetConfig().GameSet.joyStickFollow = false;
        }
        else
        {
            UEUITools.ResetTween(BtnJoyStickFollow.gameObject, animGroup, false);
            UEUITools.PlayTween(BtnJoyStickFollow.gameObject, animGroup, true);

            UEGlobal.GetConfig().GameSet.joyStickFollow = true;
        }

        // When the joystick dialog exists, it takes the new follow flag immediately.
        DlgJoystick joystick = UEGlobal.GetUIMan().GetDialog<DlgJoystick>();
        if (joystick != null)
            joystick.SetDynamicJoystic(UEGlobal.GetConfig().GameSet.joyStickFollow);
    }

    private void OnClickKeepSkillCam()
    {
        // Changes only the config flag and the button tween; no apply or save call follows.
        if (UEGlobal.GetConfig().GameSet.modifyCamWhenCastSkill == true)
        {
            UEUITools.ResetTween(BtnKeepSkillCam.gameObject, animGroup, true);

            UEUITools.PlayTween(BtnKeepSkillCam.gameObject, animGroup, false);

            UEGlobal.GetConfig().GameSet.modifyCamWhenCastSkill = false;
        }
        else
        {
            UEUITools.ResetTween(BtnKeepSkillCam.gameObject, animGroup, false);
            UEUITools.PlayTween(BtnKeepSkillCam.gameObject, animGroup, true);

            UEGlobal.GetConfig().GameSet.modifyCamWhenCastSkill = true;
        }
    }
    private static void OnChangeRoleCallBack(DlgMsgBox.MB_BUTTON btn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (btn == DlgMsgBox.MB_BUTTON.OK)
        {
            // Configs are saved before the logout command is sent.
            UEGlobal.GetConfig().SaveGameConfigs(true);
            UEC2SCmd.CmdLogout(1);
        }
    }
    
    
    private void OnBackToTownPressUp()
    {
        // Checks run in this order: central server, missing cooldown manager (returns without a
        // notice), then cooldown entry 15. A missing entry is treated like an active cooldown.
        if (UEGlobal.IsServerCentral() == true)  
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"),DlgTipMan.MessageType.ERROR);
            return;
        }

        UEHostCoolTime coolTimeMan = UEGlobal.GetCoolTimeMan();
        if (coolTimeMan == null)
        {
            return;
        }

        UEHostCoolTime.CoolTime coolTime = coolTimeMan.GetCoolTime(15);
        
        // Example: CurTime 3000 blocks with the cooling notice, while CurTime 0 goes on to the
        // confirmation box.
        if (coolTime == null || coolTime.CurTime > 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("BACK_TOWN_COOLING"),DlgTipMan.MessageType.ERROR);
            return;
        }
        
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("BACK_TOWN_ASK"), string.Empty,
            OnBackTownCallBack);
    }

    private void OnChangeRolePressUp()
    {
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();

        // Crossing servers blocks first; the fighting check is skipped when there is no host
        // player.
        if (UEGlobal.GetSession().IsCrossingServer() == true)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("CANNOT_CHANG_CROSS_SERVER"), DlgTipMan.MessageType.ERROR); 
            return;
        }

        if (hostPlayer != null)
        {
            if (hostPlayer.Fighting == true)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("CANNOT_CHANG_IN_FIGHTING"), DlgTipMan.MessageType.ERROR); 
                return;
            }
        }
        
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("CHANGE_ROLE_ASK"), string.Empty,
            OnChangeRoleCallBack);
    }

    private void OnQualityTabCallback(DlgGridCell cell, int index)
    {
        // The chosen tab index becomes the general quality level. Level sound settings are then
        // reapplied and the system settings saved.
        UEGlobal.GetConfig().SetGeneralSettingLvl(index);
        UEGlobal.GetConfig().ApplyLevelSoundSetting();
        UEGlobal.GetConfig().SaveSystemSetting();
    }

    private void OnTargetStrategyTabCallback(DlgGridCell cell, int index)
    {
        // Stores and saves the chosen strategy with no apply call.
        UEGlobal.GetConfig().SysSet.targetStrategy = (UEConfig.TargetSelectStrategy)index;
        UEGlobal.GetConfig().SaveSystemSetting();
    }

    private void OnClickGM()
    {
        // Only shows the IN_DEVELOPING notice; the message button does the same.
        UEGlobal.ShowNotify(UEGlobal.GetString("IN_DEVELOPING"), DlgTipMan.MessageType.ERROR);
    }

    private void OnClickMessage()
    {
        UEGlobal.ShowNotify(UEGlobal.GetString("IN_DEVELOPING"), DlgTipMan.MessageType.ERROR);
    }

    private void OnClick3DView()
    {
        // Stores the inverted 2D flag through Set2DCamera. This handler does not touch the button
        // tween; TweenOn3DViewChange is the method here that animates it.
        bool is2dmode=!UEGlobal.GetConfig().GameSet.isGameCam2DMode;
        UEGlobal.GetConfig().Set2DCamera( is2dmode );
    }
	
	/// <summary>
	/// Animates Btn3DView for a given mode: 2D resets and plays with false, 3D with true. This is
	/// the reverse of UpdateSettingShow, which resets with true for 2D.
	/// </summary>
	public void TweenOn3DViewChange( bool is2dmode )
	{
		if(is2dmode){
			UEUITools.ResetTween( Btn3DView.gameObject, animGroup, false );
    		UEUITools.PlayTween( Btn3DView.gameObject, animGroup, false );
		}
		else{
			UEUITools.ResetTween( Btn3DView.gameObject, animGroup, true );
    		UEUITools.PlayTween( Btn3DView.gameObject, animGroup, true );
		}
		
	}

    private static UEProgressDescriptorBase.FullDelegate fv;
    private void OnClickLogout()
    {
        // Logout and contact-us do nothing unless a channel SDK is in use.
        if (UEGlobal.IsUseChannelSDK())
        {
            SDKMan.GetInstance().Logout();
        }
    }

    private void OnClickContactUs()
    {
        if (UEGlobal.IsUseChannelSDK())
        {
            SDKMan.GetInstance().SouthEastContactUs();
        }
    }

    private void OnClick()
    {

    }

    public override bool Show()
    {
        if (!base.Show())
        {
            return false;
        }

        return true;
    }

    protected override void Tick()
    {
        base.Tick();

        // The cooldown readout updates only while a back-town button is assigned.
        if (BtnBackTown != null)
        {
            mCntUpdate.IncCounter(UEGlobal.GetGame().RealTickTime);
            if (mCntUpdate.IsFull())
            {
                mCntUpdate.Reset(false);

                UEHostCoolTime.CoolTime coolTimeCross = UEGlobal.GetCoolTimeMan() != null 
                    ? UEGlobal.GetCoolTimeMan().GetCoolTime(15)
                    : null;

                // Integer division turns CurTime into whole seconds: 15500 gives 15 and 999 gives
                // 0. A result of 0 hides both the label and the sprite, as does having no cooldown
                // entry.
                int remains = coolTimeCross != null ? coolTimeCross.CurTime / 1000 : 0;
                if (LabWaitingTime != null)
                {
                    LabWaitingTime.gameObject.SetActive(remains > 0);
                    // The text is still written when remains is 0, even though the label is then
                    // hidden.
                    LabWaitingTime.text = UIUtility.TimeToString(remains);
                }

                if (WaitingSprite != null)
                {
                    WaitingSprite.gameObject.SetActive(remains > 0);
                }
            }           
        }
    }
}
