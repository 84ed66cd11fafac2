/*
 * Drives the main in-game HUD panel. OnInit wires every button's click handler once, OnShow
 * rebuilds the layout for the current world, and Tick keeps the panel in sync with game state.
 * Tick runs NormalTick on every call to animate the mount cooldown cover. A counter with period
 * SLOW_TICK_FRAME_INTERNAL gates SlowTick, which polls bag, mail, matching, mount, binding,
 * marriage and map state. MountBtnOnClick creates mMountCounter and NormalTick drains and clears
 * it, while CheckBagBtn alone reads and writes isFirstPlaybagTween. Most handlers refuse with an
 * ARENA_FORBID notice when UEGlobal.IsServerCentral() is true.
 */
using System;
using UnityEngine;

#region SnsMainDlg

/// <summary>
/// HUD dialog; each serialized reference may be unassigned, so every use of one is null-checked
/// before it is touched.
/// </summary>
public class DlgMain : DlgPanel
{
    public DlgButton _openMainButtons;
    public DlgButton _tabButton;
    public DlgButton _changeViewBtn;
    public DlgButton _robotBtn;
    public DlgButton _mapBtn;
	public UILabel   _curViewLabel;
    public UILabel   _line;
    public UILabel   _map;
    public UISprite  _robotSprite;
    /// <summary>
    /// Shown by SlowTick only while the host player's BindMode is not BIND_NONE.
    /// </summary>
    public DlgButton ReleaseHug;
    public DlgButton MountBtn;
    /// <summary>
    /// Cooldown overlay on the mount button: set to full fill on click, then drained by NormalTick
    /// and hidden when the cooldown ends.
    /// </summary>
    public UISprite  MountBtnCover;
    /// <summary>
    /// Visible while any of the team dungeon, arena, battle or chaos war managers reports a
    /// registration (see CheckTeamMatch).
    /// </summary>
    public DlgButton TeamMatchBtn;

    public DlgButton SkipStoryBtn;
    /// <summary>
    /// FriendBtn and MailBtn are shown as a pair that excludes each other: ShowMailBtn always gives
    /// FriendBtn the opposite visibility of MailBtn.
    /// </summary>
    public DlgButton FriendBtn;
    public DlgButton MailBtn;
    /// <summary>
    /// Active when the chat manager counts any saved-friend or temporary new messages.
    /// </summary>
    public GameObject NewMsgFlag;
    public DlgButton BagBtn;
    public DlgLocalInfo LocalInfo;
    public DlgButton ExpCompensationBtn;
    /// <summary>
    /// Indicator that SlowTick keeps active exactly while the host player reports IsAutoMoving().
    /// </summary>
    public GameObject _IsAutoMovingObj;

    /// <summary>
    /// _TopRight, _TopLeft and _DynamaicTopLeft are hidden in the newbie instance and
    /// _NewbieTopLeft is shown instead; OnShow swaps them back elsewhere.
    /// </summary>
    public GameObject _TopRight;
    public GameObject _TopLeft;
    /// <summary>
    /// Holds the skill buttons; ShowSkillBtns toggles only this object.
    /// </summary>
    public GameObject _DownRight;
    public GameObject _DynamaicTopLeft;
    public GameObject _NewbieTopLeft;

    /// <summary>
    /// Active only when CheckPackRoom(1, 1, 1) fails; the softer (5, 5, 5) shortfall only plays the
    /// bag tween.
    /// </summary>
    public GameObject _BagFullAlarm;
    /// <summary>
    /// Deactivated in the newbie instance and reactivated elsewhere by ShowObjsInFirst; null
    /// entries are skipped.
    /// </summary>
    public GameObject[] HideInFirstObjs;

    public GameObject EngagedNode; //已订婚
    public GameObject CancelEngagedNode;//订婚取消
    public GameObject DivorceNode; //婚姻离婚 

    /// <summary>
    /// Tween group id passed to both PlayTween and ResetTween on the bag button so they address the
    /// same tween.
    /// </summary>
    private const int bagGroupTweenId = 51;

    /// <summary>
    /// Null except during a mount cooldown: MountBtnOnClick creates it and NormalTick sets it back
    /// to null once it is full.
    /// </summary>
    UECounter mMountCounter;
	/// <summary>
	/// Tick increments the slow counter by 1 per call, so SlowTick runs once per this many Tick
	/// calls.
	/// </summary>
	private const int SLOW_TICK_FRAME_INTERNAL = 5;
    UECounter mSlowTickCounter;

    /// <summary>
    /// True while the bag tween is armed; it is cleared when the tween plays so later slow ticks do
    /// not replay it, and set again once the bag has room.
    /// </summary>
    private bool isFirstPlaybagTween = true;

    public DlgMain()
    {
    }

    /// <summary>
    /// Builds the slow-tick counter before anything else so Tick can start counting, then binds
    /// handlers and sets the first label and exp button state.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
		mSlowTickCounter = new UECounter();
		mSlowTickCounter.period = SLOW_TICK_FRAME_INTERNAL;

        UEGlobal.GetUIMan().CloseDialog<DlgProgressBar>(); // 切换场景时进度条可能未关闭，在此关闭
        // The auto-move indicator starts hidden; SlowTick turns it on when the host starts
        // auto-moving.
        if (_IsAutoMovingObj != null)
        {
            _IsAutoMovingObj.SetActive(false);
        }

        if (_openMainButtons != null)
            _openMainButtons.SetOnClickCallback(MainButtonsOnClick);

        if (_tabButton != null)
            _tabButton.SetOnClickCallback(TabButtonOnClick);

		if (_changeViewBtn != null)
			_changeViewBtn.SetOnClickCallback(ChangeViewOnClick);

        if(_robotBtn != null)
            _robotBtn.SetOnClickCallback(ChangeRobotState);

        if (_mapBtn != null)
            _mapBtn.SetOnClickCallback(MapButtonOnClick);

        if (ReleaseHug != null)
            ReleaseHug.SetOnClickCallback(ReleaseHugButtonOnClick);

        if (MountBtn != null)
            MountBtn.SetOnClickCallback(MountBtnOnClick);

        if (TeamMatchBtn != null)
            TeamMatchBtn.SetOnClickCallback(TeamMatchOnClick);

        if (MountBtnCover != null)
            MountBtnCover.gameObject.SetActive(false);

        if(SkipStoryBtn != null)
            SkipStoryBtn.SetOnClickCallback(SkipStoryBtnOnClick);

        if (FriendBtn != null)
            FriendBtn.SetOnClickCallback(FriendBtnOnClick);

        if (MailBtn != null)
            MailBtn.SetOnClickCallback(MailBtnOnClick);

        if (BagBtn != null)
            BagBtn.SetOnClickCallback(BagBtnOnClick);
        if (ExpCompensationBtn != null)
            ExpCompensationBtn.SetOnClickCallback(ExpCompensationBtnClick);

        // Sets the camera label and exp button right away instead of waiting for the first slow
        // tick.
        UpdateViewLabel();
        CheckExpBtn();


        DlgMainTask task = GetDialog<DlgMainTask>();
        if (task != null)
            task.Show();

    }

    /// <summary>
    /// Re-checks the same condition CheckExpBtn uses, because the button's state can be up to a
    /// slow-tick period out of date when it is clicked.
    /// </summary>
    void ExpCompensationBtnClick()
    {
        var comp = UEGlobal.GetExpCompensation();
        if (comp != null && comp.CanShowSmalExpBtn && !UEGlobal.IsServerCentral())
        {
            DlgExpCompensation d = UEGlobal.GetUIMan().OpenDialog<DlgExpCompensation>(false);
            if (d != null)
                d.UpdateView();
        }
    }

    /// <summary>
    /// Opens the inventory on the tab whose room check fails first; the first three checks need
    /// room for 1 and the last three need room for 5.
    /// </summary>
    void BagBtnOnClick()
    {
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }
        if (UEGlobal.GetHostPackSet() != null)
        {
            DlgInventory dlg = UEGlobal.GetUIMan().OpenDialog<DlgInventory>();

            if (dlg != null)
            {
                // Slot mapping: a failure in the second argument picks tab 0, the third tab 1, the
                // first tab 2. Example: room for 1 everywhere but (0, 0, 5) fails, so tab 1 is
                // selected.
                if (!UEGlobal.GetHostPackSet().CheckPackRoom(0, 1, 0))
                    dlg._tabView.SelectCell(0, true);
                else if (!UEGlobal.GetHostPackSet().CheckPackRoom(0, 0, 1))
                    dlg._tabView.SelectCell(1, true);
                else if (!UEGlobal.GetHostPackSet().CheckPackRoom(1, 0, 0))
                    dlg._tabView.SelectCell(2, true);

                else if (!UEGlobal.GetHostPackSet().CheckPackRoom(0, 5, 0))
                    dlg._tabView.SelectCell(0, true);
                else if (!UEGlobal.GetHostPackSet().CheckPackRoom(0, 0, 5))
                    dlg._tabView.SelectCell(1, true);
                else if (!UEGlobal.GetHostPackSet().CheckPackRoom(5, 0, 0))
                    dlg._tabView.SelectCell(2, true);
                else
                    dlg._tabView.SelectCell(0, true);
            }
        }
    }

    /// <summary>
    /// Hidden on the central server whatever the compensation says; when the compensation object or
    /// the button is null, the button keeps its previous state.
    /// </summary>
    void CheckExpBtn()
    {
        var comp = UEGlobal.GetExpCompensation();
        if (comp != null && ExpCompensationBtn != null)
        {
            if (UEGlobal.IsServerCentral())
                ExpCompensationBtn.active = false;
            else
                ExpCompensationBtn.active = comp.CanShowSmalExpBtn;
        }
    }

    /// <summary>
    /// Three states. No room for 1 in some slot plays the tween once and shows the alarm. No room
    /// for 5 plays the tween once with the alarm hidden. Otherwise the tween is reset and re-armed.
    /// Example: the bag goes from full to 3 free, and the tween has already played, so the alarm
    /// goes off and the tween is not replayed.
    /// </summary>
    void CheckBagBtn()
    {
        if (UEGlobal.GetHostPackSet() != null && BagBtn != null && _BagFullAlarm != null)
        {
            if (!UEGlobal.GetHostPackSet().CheckPackRoom(1, 1, 1))
            {
                if (isFirstPlaybagTween)
                {
                    UEUITools.PlayTween(this.BagBtn.gameObject, bagGroupTweenId, true, false);
                    isFirstPlaybagTween = false;
                }

                _BagFullAlarm.SetActive(true);
            }
            else if (!UEGlobal.GetHostPackSet().CheckPackRoom(5, 5, 5))
            {
                if (isFirstPlaybagTween)
                {
                    UEUITools.PlayTween(BagBtn.gameObject, bagGroupTweenId, true, false);
                    isFirstPlaybagTween = false;
                }

                _BagFullAlarm.SetActive(false);
            }
            else
            {
                if(!isFirstPlaybagTween)
                {
                    isFirstPlaybagTween = true;
                    UEUITools.ResetTween(this.BagBtn.gameObject, bagGroupTweenId, true, true);
                }

                _BagFullAlarm.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Checks CanOperateFriend(true) before the central-server check, then opens the chat dialog
    /// with false passed and switches it to the friend tab.
    /// </summary>
    void FriendBtnOnClick()
    {
        if (UEGlobal.GetChatMan() == null || !UEGlobal.GetChatMan().CanOperateFriend(true))
            return;

        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }

        DlgChatMain d = UEGlobal.GetUIMan().OpenDialog<DlgChatMain>(false);
        if (d != null)
            d.SelectFriendTab(true);
    }

    /// <summary>
    /// Unlike the friend button, it only needs a chat manager to exist, then opens the chat dialog
    /// with the default argument and lists mail.
    /// </summary>
    void MailBtnOnClick()
    {
        if (UEGlobal.GetChatMan() == null)
            return;

        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }

        DlgChatMain d = UEGlobal.GetUIMan().OpenDialog<DlgChatMain>();
        if (d != null)
            d.ShowMailList();
    }

    public void MainButtonsOnClick()
    {
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }
        else
        {
            UEGlobal.GetUIMan().OpenDialog<DlgMainMenu>(false);
        }
    }
    /// <summary>
    /// Posts MSG_HST_AUTOSELECT to the game run instead of choosing a target here; nothing happens
    /// when there is no game run.
    /// </summary>
    public void TabButtonOnClick()
    {
        UEGameRun gameRun = UEGlobal.GetGameRun();
        if (gameRun != null)
            gameRun.PostMessage(UEMsgType.MSG_HST_AUTOSELECT);
    }

	/// <summary>
	/// NormalTick runs every call; the slow counter is reset as soon as it reports full, so
	/// SlowTick repeats on a fixed cycle of SLOW_TICK_FRAME_INTERNAL ticks.
	/// </summary>
	protected override void Tick()
    {
		base.Tick();
		NormalTick();

		if( mSlowTickCounter != null )
		{
			mSlowTickCounter.IncCounter(1);
			if( mSlowTickCounter.IsFull() )
			{
				mSlowTickCounter.Reset();
				SlowTick();
			}
		}

    }

    /// <summary>
    /// Polls state that only needs refreshing a few times per second. Each widget is written only
    /// when its value or visibility differs, so most slow ticks change nothing.
    /// </summary>
    void SlowTick()
    {
        if (null != LocalInfo)
            LocalInfo.UpdateInfo();

        UEWorld world = UEGlobal.GetCurWorld();
        if (world != null)
        {
            UEInstance insanceConf = UEGlobal.GetInsanceConf();
            var instInfo = insanceConf != null ? insanceConf.GetInstanceInfo(world.InstanceID) : null;
            // Compares before assigning so the label is not rewritten with the same map name on
            // every slow tick.
            if (_map != null && instInfo != null && !_map.text.Equals(instInfo.Name))
                _map.text = instInfo.Name;
        }
        CheckExpBtn();

        CheckBagBtn();

        CheckInstanceTime();
        CheckTeamMatch();
        CheckFriendAndMail();
        CheckBattleRecord();

        // check bind button state on slowTick
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (ReleaseHug != null)
        {
            bool show = false;
            // Any bind mode other than BIND_NONE shows the release button; a missing host player
            // hides it.
            if (hostPlayer != null && hostPlayer.BindMode != UEPlayerDef.BIND_MODE.BIND_NONE)
                show = true;

            if (ReleaseHug.IsShow() != show)
                ReleaseHug.Show(show);
        }

        if (_IsAutoMovingObj != null)
        {
            if (hostPlayer != null && hostPlayer.IsAutoMoving())
            {
                if (!_IsAutoMovingObj.activeSelf)
                    _IsAutoMovingObj.SetActive(true);
            }
            else
            {
                if (_IsAutoMovingObj.activeSelf)
                    _IsAutoMovingObj.SetActive(false);
            }
        }

        CheckMonunt();

        CheckNewMsgFlag();

        // Each marriage node is active only for its own MarriageState value; when the host player
        // is null all three keep their last state.
        if (null != hostPlayer && EngagedNode != null)
        {
            EngagedNode.SetActive(hostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.ENGAGEMENT);
        }

        if (null != hostPlayer && CancelEngagedNode != null)
        {
            CancelEngagedNode.SetActive(hostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.REMOVE_ENGAGED);
        }

        if (null != hostPlayer && DivorceNode != null)
        {
            DivorceNode.SetActive(hostPlayer.MarriageState == UEPlayerDef.MARRIAGE_STATE.INDIVORCE);
        }
    }
    

    /// <summary>
    /// Any unread mail (count &gt; 0) swaps the friend button for the mail button; a missing mail
    /// manager counts as no mail.
    /// </summary>
    void CheckFriendAndMail()
    {
        if (UEGlobal.GetMailMan() != null && UEGlobal.GetMailMan().GetNewMailNum() > 0)
        {
            ShowMailBtn(true);
        }
        else
        {
            ShowMailBtn(false);
        }
    }

    private void ShowMailBtn(bool isShow)
    {
        if (MailBtn != null)
            MailBtn.Show(isShow);

        if (FriendBtn != null)
            FriendBtn.Show(!isShow);
    }

    /// <summary>
    /// Returns before any refresh when there is no dungeon object. Otherwise it runs SlowTick at
    /// once and then rebuilds the layout for newbie or normal worlds, so the panel is correct on
    /// the first frame it is shown.
    /// </summary>
    public override void OnShow()
    {
        base.OnShow();
        if (UEGlobal.GetDungeon() == null)
            return;
        SlowTick();
        UpdateRobotSprite();
        CheckInstanceTime();
        CheckTeamMatch();
        CheckMonunt();
        CheckBattleRecord();
        DlgSkillSequence dlgSkillSequence = UEGlobal.GetUIMan().GetDialog<DlgSkillSequence>();
        if (dlgSkillSequence != null)
            dlgSkillSequence.Hide();

        DlgMainSkill dlgMainSkill = GetDialog<DlgMainSkill>();
        if (dlgMainSkill != null)
        {
            dlgMainSkill.UpdateSkillBtnState(true);
        }

        DlgMainTask task = GetDialog<DlgMainTask>();
        if (task != null)
            task.ResetPos();

        DlgWelfareBtn wBtn = GetDialog<DlgWelfareBtn>();
        if (wBtn != null)
            wBtn.CheckPushWelfare();

        UEGameRun gameRun = UEGlobal.GetGameRun();
        if (gameRun != null && gameRun.GameWorld != null)
        {
            UEInstance insanceConf = UEGlobal.GetInsanceConf();
            var instInfo = insanceConf != null ? insanceConf.GetInstanceInfo(gameRun.GameWorld.InstanceID) : null;
            if (_map != null && instInfo != null)
                _map.text = instInfo.Name;

            if (_line != null && instInfo != null)
            {
                // Single and team dungeons show the difficulty in the line label; everywhere else
                // it shows the server line number. A difficulty matched by no branch leaves the
                // previous text.
                if (UEPlayerUtil.IsDungeonInstanceId(gameRun.GameWorld.InstanceID) && UEGlobal.GetDungeon() != null && (UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.SINGLE || UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.TEAM))
                {
                    // The config is looked up by the dungeon's current template id; a null config
                    // leaves the line label unchanged.
                    DYNAMIC_INSTANCE_CONFIG dungeonConfig = UEDataUtil.GetDungeonConfig(UEGlobal.GetDungeon().CurTemplID);
                    if (dungeonConfig != null)
                    {
                        if (dungeonConfig.difficulty == (int)UEDungeon.DUNGEON_DIFFICULTY.NORMAL)
                        {
                            _line.text = UEGlobal.GetString("NORMAL");
                        }
                        else if (dungeonConfig.difficulty == (int)UEDungeon.DUNGEON_DIFFICULTY.HARD)
                        {
                            _line.text = UEGlobal.GetString("HARD");
                        }
                        else if (dungeonConfig.difficulty == (int)UEDungeon.DUNGEON_DIFFICULTY.HELL)
                        {
                            _line.text = UEGlobal.GetString("HELL");
                        }
                        else if (dungeonConfig.difficulty == (int)UEDungeon.DUNGEON_DIFFICULTY.INFERNO)
                        {
                            _line.text = UEGlobal.GetString("INFERNO");
                        }
                        else if (dungeonConfig.difficulty == (int)UEDungeon.DUNGEON_DIFFICULTY.DEBUG)
                        {
                            _line.text = string.Empty;
                        }
                    }

                }
                else
                {
                    // Outside single and team dungeons the label shows the current line id as a
                    // plain number.
                    if (UEGlobal.GetServerListMan() != null)
                    {
                        _line.text = UEGlobal.GetServerListMan().CurLineID.ToString();
                    }
                }
            }

        }

        // The newbie instance strips the HUD down: it hides the top groups, buff, chat, voice,
        // bag, mail and local info, and closes the exp progress dialog.
        if (UEPlayerUtil.IsHostInNewbieInstance())
        {
            if (_TopRight != null)
                _TopRight.SetActive(false);

            if (_TopLeft != null)
                _TopLeft.SetActive(false);

            if (_DynamaicTopLeft != null)
                _DynamaicTopLeft.SetActive(false);

            if (_NewbieTopLeft != null)
                _NewbieTopLeft.SetActive(true);

            DlgExpProgress dlg = UEGlobal.GetUIMan().GetDialog<DlgExpProgress>();
            if (dlg != null)
                dlg.Close();

            // Skill buttons are hidden only while the input handler has NeverMove set; otherwise
            // they keep their current state.
            if (UEGlobal.GetGameRun().InputHandler.NeverMove)
                ShowSkillBtns(false);

            DlgHostPlayerBuff hostplayBuff = UEGlobal.GetUIMan().GetDialog<DlgHostPlayerBuff>();
            if (hostplayBuff != null)
                hostplayBuff.Hide();

            DlgElsePlayerBuff elseplayerBuff = UEGlobal.GetUIMan().GetDialog<DlgElsePlayerBuff>();
            if (elseplayerBuff != null)
                elseplayerBuff.Hide();

            DlgChatOutputMini dlgChatMini = UEGlobal.GetUIMan().GetDialog<DlgChatOutputMini>();
            if (dlgChatMini != null)
                dlgChatMini.Hide();

            DlgMainSendVoice dlgMainSendVoice = UEGlobal.GetUIMan().GetDialog<DlgMainSendVoice>();
            if (dlgMainSendVoice != null)
                dlgMainSendVoice.Hide();

            if (FriendBtn != null)
                FriendBtn.Hide();

            if (BagBtn != null)
                BagBtn.Hide();

            if (MailBtn != null)
                MailBtn.Hide();

            DlgLocalInfo local = UEGlobal.GetUIMan().GetDialog<DlgLocalInfo>();
            if (local != null)
                local.Hide();

            ShowObjsInFirst(false);

        }
        else
        {
            if (_TopRight != null)
                _TopRight.SetActive(true);

            if (_TopLeft != null)
                _TopLeft.SetActive(true);

            if (_DynamaicTopLeft != null)
                _DynamaicTopLeft.SetActive(true);

            if (_NewbieTopLeft != null)
                _NewbieTopLeft.SetActive(false);

            ShowSkillBtns(true);
            DlgHostPlayerBuff hostplayBuff = UEGlobal.GetUIMan().GetDialog<DlgHostPlayerBuff>();
            if (hostplayBuff != null)
                hostplayBuff.Show();

            DlgElsePlayerBuff elseplayerBuff = UEGlobal.GetUIMan().GetDialog<DlgElsePlayerBuff>();
            if (elseplayerBuff != null)
                elseplayerBuff.Show();

            DlgChatOutputMini dlgChatMini = UEGlobal.GetUIMan().GetDialog<DlgChatOutputMini>();
            if (dlgChatMini != null)
                dlgChatMini.Show();

            DlgMainSendVoice dlgMainSendVoice = UEGlobal.GetUIMan().GetDialog<DlgMainSendVoice>();
            if (dlgMainSendVoice != null)
                dlgMainSendVoice.Show();

            if (FriendBtn != null)
                FriendBtn.Show();

            if (BagBtn != null)
                BagBtn.Show();

            DlgLocalInfo local = UEGlobal.GetUIMan().GetDialog<DlgLocalInfo>();
            if (local != null)
                local.Show();

            // Outside the newbie instance the exp progress dialog is opened (not just shown), with
            // Once cleared and its label shown in the main HUD.
            DlgExpProgress dlg = UEGlobal.GetUIMan().OpenDialog<DlgExpProgress>(false);
            if (dlg != null)
            {
                dlg.Once = false;
                dlg.ShowLabelInMain(true);
            }

            ShowObjsInFirst(true);
        }

        DlgChatTip.HideTip();

        DlgMainSendVoice mainSendVoice = GetDialog<DlgMainSendVoice>();
        if (mainSendVoice != null)
        {
            mainSendVoice.InitChanelUI();
        }
    }

    /// <summary>
    /// Applies one visibility to every non-null entry of HideInFirstObjs.
    /// </summary>
    void ShowObjsInFirst(bool isShow)
    {
        if (HideInFirstObjs != null)
        {
            for (int i = 0; i < HideInFirstObjs.Length; ++i)
            {
                if (HideInFirstObjs[i] != null)
                    HideInFirstObjs[i].SetActive(isShow);
            }
        }
    }

    public void ShowSkillBtns(bool isShow)
    {
        if (_DownRight != null)
            _DownRight.SetActive(isShow);
    }

    /// <summary>
    /// Shown only inside an instance whose type is neither NEWBIE nor TASK. PVP, ARENA3V3, BATTLE
    /// and CHAOS_WAR need CountDownTime &gt; 0, SINGLE and TEAM always show it, and every other
    /// type hides it. Example: a PVP match with CountDownTime 0 hides the timer.
    /// </summary>
    public void CheckInstanceTime()
    {
        DlgInstanceTime dlg = GetDialog<DlgInstanceTime>();
        if (dlg == null)
            return;

        bool show = false;
        if (UEPlayerUtil.IsHostInInstance() && UEGlobal.GetDungeon() != null && UEGlobal.GetDungeon().GetDungeonType() != UEDungeon.DUNGEON_TYPE.NEWBIE && UEGlobal.GetDungeon().GetDungeonType() != UEDungeon.DUNGEON_TYPE.TASK)
        {
            if (UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.PVP
                || UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.ARENA3V3
                || UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.BATTLE
                 || UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.CHAOS_WAR)
            {
                if (UEGlobal.GetDungeon().CountDownTime > 0)
                    show = true;
            }
            else if (UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.SINGLE || UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.TEAM)
                show = true;
        }

        if (dlg.IsShow() != show)
            dlg.Show(show);
    }

    /// <summary>
    /// Flips the camera between modes by passing the negation of the stored config flag; the view
    /// label is not refreshed here.
    /// </summary>
    void ChangeViewOnClick()
    {
		UEGameCamCtrl gcc = UEGlobal.GetCamCtrlMan() != null? UEGlobal.GetCamCtrlMan().GetGameCamCtrl() : null;
		if( gcc != null )
			gcc.Set2DMode( !UEGlobal.GetGame().Config.GameSet.isGameCam2DMode );
    }

    /// <summary>
    /// Shown only while the host is in an instance of type BATTLE.
    /// </summary>
    void CheckBattleRecord()
    {
        DlgBattleRecord dlg = GetDialog<DlgBattleRecord>();
        if (dlg == null)
            return;

        bool show = false;
        if (UEPlayerUtil.IsHostInInstance() && UEGlobal.GetDungeon() != null && UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.BATTLE)
        {
            show = true;
        }

        if (dlg.IsShow() != show)
            dlg.Show(show);
    }

	/// <summary>
	/// Shows "2.5D" when the 2D-mode flag is set and "3D" otherwise; the label is left alone when
	/// no camera controller exists.
	/// </summary>
	public void UpdateViewLabel()
	{
		UEGameCamCtrl gcc = UEGlobal.GetCamCtrlMan() != null? UEGlobal.GetCamCtrlMan().GetGameCamCtrl() : null;
        if (gcc != null)
        {
            if (_curViewLabel != null)
                _curViewLabel.text = UEGlobal.GetGame().Config.GameSet.isGameCam2DMode ? "2.5D" : "3D";
        }
	}

    /// <summary>
    /// Stopping the robot needs no checks. Starting it is refused in INSTANCE_HUNT or while the
    /// host is bound, and a mounted host is asked to dismount (RequestMount with 0 and the current
    /// mount id) before the robot runs.
    /// </summary>
    void ChangeRobotState()
    {
        UERobot robot = UEGlobal.GetRobot();
        if (robot != null)
        {
            bool run = !robot.IsRunning();
            if (run)
            {
                if (UEGlobal.GetCurWorld() != null && UEGlobal.GetCurWorld().InstanceID == (int)ENUM_INSTANCE_ID.INSTANCE_HUNT)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("CANNOT_FIGHT_HERE"), DlgTipMan.MessageType.ERROR);
                    return;
                }
                UEHostPlayer hp =UEGlobal.GetHostPlayer();
                if (hp != null)
                {
                    if (hp.BindMode != UEPlayerDef.BIND_MODE.BIND_NONE)
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("ROBOT_ERROR_BIND"), DlgTipMan.MessageType.ERROR);
                        return;
                    }

                    UEHostMount mount = UEGlobal.GetHostMount();
                    if (mount != null && 0 < hp.MountID)
                        mount.RequestMount(0, (int)hp.MountID);
                }
            }
            // Runs only when starting was not refused above; a null host player skips those checks
            // and the robot still starts.
            robot.SetRun(run, UERobot.RobotSourceType.SOURCE_MANNUAL);
        }


    }
    /// <summary>
    /// Does nothing when there is no world or instance config, shows an error when the instance has
    /// no map path, and otherwise opens the map dialog.
    /// </summary>
    void MapButtonOnClick()
    {
        UEWorld curWorld = UEGlobal.GetCurWorld();
        UEInstance insanceConf = UEGlobal.GetInsanceConf();
        if (curWorld == null || insanceConf == null)
        {
            return;
        }

        var instInfo = insanceConf != null ? insanceConf.GetInstanceInfo(curWorld.InstanceID) : null;


        if (instInfo == null || string.IsNullOrEmpty(instInfo.mapPath))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("CAN_NOT_OPEN_MAP"), DlgTipMan.MessageType.ERROR);
        }
        else
        {
            UEGlobal.GetUIMan().OpenDialog<DlgMap>(false);
        }
    }

    /// <summary>
    /// Asks for confirmation first; the callback re-checks BindMode because the binding can end
    /// while the message box is open.
    /// </summary>
    void ReleaseHugButtonOnClick()
    {
        UEHostPlayer hostPlayer =UEGlobal.GetHostPlayer();
        if (hostPlayer == null || hostPlayer.BindMode == UEPlayerDef.BIND_MODE.BIND_NONE)
            return;

        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("HUG_CANCEL_NOTIFY"), string.Empty,
          delegate(DlgMsgBox.MB_BUTTON whichBtn, object info1, object info2, object info3)
          {
              if (whichBtn == DlgMsgBox.MB_BUTTON.OK && hostPlayer != null && hostPlayer.BindMode != UEPlayerDef.BIND_MODE.BIND_NONE)
                  UEC2SCmd.CmdBindPlayerCancel();
          });
    }

    /// <summary>
    /// Refused when the world forbids riding or the host is in the wedding parade state.
    /// RequestMount with 1 mounts ActiveMount when not mounted, and 0 with MountID dismounts. The
    /// cooldown cover starts even if neither request was sent.
    /// </summary>
    public void MountBtnOnClick()
    {
        UEHostPlayer hostPlayer =UEGlobal.GetHostPlayer();
        UEHostMount hostMount = UEGlobal.GetHostMount();
        if (hostMount == null || hostPlayer == null)
            return;

        var curWorld = UEGlobal.GetCurWorld();
        var instInfo = curWorld != null ? curWorld.InstInfo : null;

        if (instInfo == null || curWorld.InstInfo.ForbidRide)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ERR_DO_MOUNT_NOT_AVAILABLE"), DlgTipMan.MessageType.ERROR);
            return;
        }

        if (hostPlayer.FSM.curState != null && hostPlayer.FSM.curState.idState == STATE_ID.STATE_WEDDINGPARADE)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_ERRO_PARADE"), DlgTipMan.MessageType.ERROR);
            return;
        }
        else if (hostPlayer.MountID == 0 && hostMount.ActiveMount > 0)
        {
            hostMount.RequestMount(1, (int)hostMount.ActiveMount);
        }
        else if (hostPlayer.MountID > 0)
        {
            hostMount.RequestMount(0, (int)hostPlayer.MountID);
        }
        // The cooldown counter runs for 1000 units of GetTickTime, which NormalTick adds each
        // tick.
        mMountCounter = new UECounter();
        mMountCounter.period = 1000;
        mMountCounter.Reset();
        if (MountBtnCover != null)
        {
            MountBtnCover.fillAmount = 1;
            MountBtnCover.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// On OK it clears NeverMove before leaving, so movement is not left locked after the newbie
    /// dungeon is skipped.
    /// </summary>
    public void SkipStoryBtnOnClick()
    {
        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("SKIP_NEWBIE_DUNGEON"), string.Empty,
        delegate(DlgMsgBox.MB_BUTTON whichBtn, object info1, object info2, object info3)
        {
            if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
            {
                UEGlobal.GetGameRun().InputHandler.NeverMove = false;
                DlgInstanceResult.LeaveBtnOnClick();
            }

        });

    }


    /// <summary>
    /// Chooses the pressed or released hang-up sprite name from the robot's running state.
    /// </summary>
    public void UpdateRobotSprite()
    {
        if (_robotSprite == null)
            return;

        if (UEGlobal.IsRobotRunning())
            _robotSprite.spriteName = "main_hangup_btn_down";
        else
            _robotSprite.spriteName = "main_hangup_btn_up";
    }

    /// <summary>
    /// Hides the skill sequence dialog and the exp progress dialog along with the main panel, since
    /// OnShow reopens the progress dialog.
    /// </summary>
    public override void OnHide()
    {
        base.OnHide();
        DlgSkillSequence dlgSkillSequence = UEGlobal.GetUIMan().GetDialog<DlgSkillSequence>();
        if (dlgSkillSequence != null && dlgSkillSequence.IsShow())
        {
            dlgSkillSequence.Hide();
        }

        UEGlobal.GetUIMan().HideDialog<DlgExpProgress>();
    }

    /// <summary>
    /// Fill is (period - counter) / period. Example: counter 250 of period 1000 gives 0.75. Values
    /// of 1 or more are not written, and once the counter is full the cover is cleared, hidden and
    /// the counter dropped.
    /// </summary>
    void NormalTick()
    {
        if (MountBtnCover != null && mMountCounter != null)
        {
            if (!mMountCounter.IsFull())
            {
                mMountCounter.IncCounter(UEGlobal.GetTickTime());
                float amount = (float)(mMountCounter.period - mMountCounter.counter) / mMountCounter.period;
                if (MountBtnCover.fillAmount != amount && amount < 1)
                {
                    MountBtnCover.fillAmount = amount;
                }
            }
            else
            {
                MountBtnCover.fillAmount = 0;
                mMountCounter = null;
                MountBtnCover.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The mount button needs at least one usable mount (can-mount plus time-active count), a host
    /// that is not fighting or preparing to fight, and a world that allows riding. It is left
    /// unchanged when the host user or its HostMount is null.
    /// </summary>
    void CheckMonunt()
    {
        if (MountBtn == null)
            return;
        UEHostUser hostUser = UEGlobal.GetHostUser();
        if (hostUser != null && hostUser.HostMount != null)
        {
            var usableMountNum = hostUser.HostMount.GetCanMountNum() + hostUser.HostMount.GetTimeActiveNum();
            if (usableMountNum > 0 && !UEGlobal.GetHostPlayer().PrepareFighting && !UEGlobal.GetHostPlayer().Fighting && UEGlobal.GetCurWorld() != null && UEGlobal.GetCurWorld().InstInfo != null && !UEGlobal.GetCurWorld().InstInfo.ForbidRide)
            {
                MountBtn.Show(true);
            }
            else
                MountBtn.Show(false);
        }

    }

    /// <summary>
    /// Any of the four managers being registered shows the button; a null manager counts as not
    /// registered.
    /// </summary>
    void CheckTeamMatch()
    {
        if (TeamMatchBtn == null)
            return;

        if ((UEGlobal.GetTeamDungeonMan() != null && !UEGlobal.GetTeamDungeonMan().IsAllUnRegister()) ||
            UEGlobal.GetArenaMan() != null && UEGlobal.GetArenaMan().GetArenaState() != UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister ||
            (UEGlobal.GetBattleMan() != null && !UEGlobal.GetBattleMan().IsAllUnRegister()) ||
            UEGlobal.GetChaorsWarMan() != null && !UEGlobal.GetChaorsWarMan().IsAllUnRegister())
        {
            if (!TeamMatchBtn.IsShow())
                TeamMatchBtn.Show(true);
        }
        else
        {
            if (TeamMatchBtn.IsShow())
                TeamMatchBtn.Show(false);
        }
    }

    /// <summary>
    /// Any saved-friend or temporary new message turns the flag on; a missing chat manager turns it
    /// off.
    /// </summary>
    void CheckNewMsgFlag()
    {
        if ( NewMsgFlag == null )
            return;

        UEChatMan chatMan = UEGlobal.GetChatMan();
        if (chatMan != null)
        {
            if (chatMan.GetSavedFriendNewMsgNum() > 0 || chatMan.GetTempNewMsgNum() > 0)
            {
                NewMsgFlag.SetActive(true);
                return;
            }
        }

        NewMsgFlag.SetActive(false);
    }

    /// <summary>
    /// Picks the dialog by priority: a team dungeon match result opens DlgTeamMatch, then an arena
    /// match result opens DlgArena3V3Match, and otherwise the waiting dialog opens.
    /// </summary>
    void TeamMatchOnClick()
    {
       UIManager ui = UEGlobal.GetUIMan();
        if (UEGlobal.GetTeamDungeonMan() != null && UEGlobal.GetTeamDungeonMan().MatchOkInfo != null)
        {
            if(ui != null)
                ui.OpenDialog<DlgTeamMatch>(false);
        }
        else if (UEGlobal.GetArenaMan() != null && UEGlobal.GetArenaMan().MatchOkInfo != null)
        {
            if(ui != null)
                ui.OpenDialog<DlgArena3V3Match>(false);
        }
        else
        {
            if(ui != null)
                ui.OpenDialog<DlgTeamWaiting>(false);
        }
    }

    public void ShowChangeViewBtn(bool isShow)
    {
        if (_changeViewBtn != null)
            _changeViewBtn.Show(isShow);
    }

}
#endregion
