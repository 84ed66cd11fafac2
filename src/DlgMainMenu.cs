/*
 * Main-menu panel whose buttons each open another dialog through the UI manager. A few handlers
 * first refuse with an error notice when the host is inside an instance or on a central server.
 * OnInit binds the click handlers, fills the daily-task label and asks for the host player's
 * league. OnShow sets the team-match and random-dungeon flags from the team dungeon manager's
 * registration list. Tick adds frame time to a millisecond counter; once the counter passes 500 it
 * reopens the experience-progress dialog, which OnHide hides again.
 */
using System.Collections.Generic;
using UnityEngine;


public class DlgMainMenu : DlgPanel
{
	public DlgButton _invertoryButton;
	public DlgButton _equipButton;
	public DlgButton _dungeonButton;
	public DlgButton _skillButton;
	public DlgButton _adventureButton;
	public DlgButton _activeButton;
    public DlgButton _dailyTaskButton;
	public DlgButton _minionButton;
	public DlgButton _mapButton;
    public DlgButton _welfareButton;
	public DlgButton ButtonLottery;
    public DlgButton ButtonSkin;
    public DlgButton ButtonLeague;
    public DlgButton ButtonPVP;
    public DlgButton ButtonRanks;
    public DlgButton ButtonAuction;
    public DlgButton ButtonExchange;
    public DlgButton ButtonTitle;
    public DlgButton ButtonRandom;

    public GameObject RegistRandomFlag;
    public GameObject UnRegistRandomFlag;
    public UISlider _expProgress;
	public UILabel _expLabel;
    public UILabel _dailyTaskState;
    public GameObject TeamMatchFlag;

    /// <summary>
    /// Millisecond accumulator that drives the periodic experience refresh in Tick. It is only
    /// created in OnInit, so Tick skips the refresh until then.
    /// </summary>
    private UECounter mCntFreshInfo;

	public override void OnInit()
	{
		base.OnInit();
        mCntFreshInfo = new UECounter();
        mCntFreshInfo.Reset(false);

		// The buttons bound from here through ButtonRanks are used without a null check, so each
		// one must be assigned on the panel or OnInit throws.
		_invertoryButton.SetOnClickCallback(InvertoryButtonOnClick);
		_equipButton.SetOnClickCallback(EquipButtonOnClick);
		_dungeonButton.SetOnClickCallback(DungeonButtonOnClick);
		_skillButton.SetOnClickCallback(SkillButtonOnClick);
		_adventureButton.SetOnClickCallback(AdventureOnClick);
		_activeButton.SetOnClickCallback(ActiveOnClick);
        _minionButton.SetOnClickCallback(MinionOnClick);
        _mapButton.SetOnClickCallback(MapOnClick);
        ButtonLottery.SetOnClickCallback(ButtonLotteryClick);
        ButtonSkin.SetOnClickCallback(ButtonSkinClick);
        ButtonLeague.SetOnClickCallback(ButtonLeagueClick);
        ButtonPVP.SetOnClickCallback(ButtonPVPClick);
        ButtonRanks.SetOnClickCallback(ButtonRanksClick);
        // The remaining buttons are optional: each is bound only when assigned, so a layout
        // without it still initialises.
        if(ButtonAuction != null)
        {
            ButtonAuction.SetOnClickCallback(ButtonAuctionClick);
        }

        if(_dailyTaskButton != null)
        {
            _dailyTaskButton.SetOnClickCallback(DailyTaskOnClick);
        }

        if(_welfareButton != null)
        {
            _welfareButton.SetOnClickCallback(WelfareBtnOnClick);
        }
     
        if(ButtonExchange != null)
        {
            ButtonExchange.SetOnClickCallback(ExchangeBtnOnClick);
        }
        
	    if(ButtonTitle != null)
	    {
	        ButtonTitle.SetOnClickCallback(ButtonTitleClick);
	    }
        if (ButtonRandom != null)
        {
            ButtonRandom.SetOnClickCallback(ButtonRandomClick);
        }

        // The label is filled here once, and nothing else in this panel refills it; callers must
        // use the public RefreshDailyTaskState to update it.
        RefreshDailyTaskState();

        // The request is made only when a league manager exists. ButtonLeagueClick repeats the
        // same request when it opens the plain league dialog.
        if (UEGlobal.GetLeagueMan() != null)
        {
            UEGlobal.GetLeagueMan().RequestHostPlayerLeague();
        }
	}

    public override void OnShow()
    {
        base.OnShow();
        // The flags are recomputed only each time the panel is shown, not every frame, so
        // registration changes made while it stays visible do not appear here.
        CheckTeamMatchFlag();
    }

	protected override void Tick()
	{
		 base.Tick();
        if (mCntFreshInfo != null)
        {
            // Frame time in seconds becomes whole milliseconds, truncated. At 60 fps, 0.0167 s
            // gives 16, so the counter first passes 500 on the 32nd frame (512) and the refresh
            // runs about twice a second.
            int nTickTime = (int)(Time.deltaTime * 1000);
            mCntFreshInfo.IncCounter((uint)nTickTime);
            if (mCntFreshInfo.counter > 500)
            {
                DisplayExp();
                mCntFreshInfo.Reset(false);
            }
        }

        
	}

    public void DisplayExp()
    {
        // The dialog is reopened on every refresh rather than kept. Whenever the UI manager
        // returns it, its Once flag and main-screen label are switched off again.
        DlgExpProgress expTemp = UEGlobal.GetUIMan().OpenDialog<DlgExpProgress>(false);
        if (expTemp != null)
        {
            expTemp.Once = false;
            expTemp.ShowLabelInMain(false);
        }
    }

	private void InvertoryButtonOnClick()
	{
		UEGlobal.GetUIMan().OpenDialog<DlgInventory>(false);
	}

	private void EquipButtonOnClick()
	{
		UEGlobal.GetUIMan().OpenDialog<DlgEquipMain>(false);
	}

	private void DungeonButtonOnClick()
	{
        // The dungeon, map and random-dungeon buttons share this guard: inside an instance they
        // only show an error notice and open nothing.
        if( UEPlayerUtil.IsHostInInstance() )
        {
            UEGlobal.ShowNotify( UEGlobal.GetString( "CAN_NOT_OPEN_INSTANCE" ), DlgTipMan.MessageType.ERROR );
            return;
        }
		UEGlobal.GetUIMan().OpenDialog<DlgDungeon>(false);
	}

	private void SkillButtonOnClick()
	{
		UEGlobal.GetUIMan().OpenDialog<DlgSkillMain>(false);
	}

	private void AdventureOnClick()
	{
		UEGlobal.GetUIMan().OpenDialog<DlgAdventureMain>(false);
	}

	private void ActiveOnClick()
	{
		UEGlobal.GetUIMan().OpenDialog<DlgActivityMain>(false);
	}
    private void DailyTaskOnClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgTaskMain>(false);
    }

    private void WelfareBtnOnClick()
    {
        // Opens the charge dialog and then switches it to its welfare tab. If the dialog could not
        // be opened, nothing more happens.
        DlgChargeMain chargeDlg = UEGlobal.GetUIMan().OpenDialog<DlgChargeMain>(false);
        if(chargeDlg != null)
        {
            chargeDlg.ClickTab(DlgChargeMain.ChargeTab.WELFARE);
        }
    }

    private void ExchangeBtnOnClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgExchangeMain>(false);
    }

	private void ExChangeHandler()
    {
		
    }

	private void MinionOnClick()
	{
		
		UEGlobal.GetUIMan().OpenDialog<DlgMinionMain>(false);
	}

    private void MapOnClick()
    {
        if (UEPlayerUtil.IsHostInInstance())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("CAN_NOT_OPEN_MAP"), DlgTipMan.MessageType.ERROR);
            return;
        }
		UEGlobal.GetUIMan().OpenDialog<DlgMap>(false);
    }

    private void ButtonLotteryClick()
    {
        // The lucky-draw data query is issued on every click, before the lottery dialog opens.
        UEC2SCmd.CmdQueryLuckyDrawData();
        UEGlobal.GetUIMan().OpenDialog<DlgLottery>(false);
    }
    private void ButtonSkinClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgSkinMain>(false);
    }
    private void ButtonLeagueClick()
    {
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR);
            return;
        }
        // A host player with no league gets the join-or-create dialog. Otherwise both the host
        // league and its detail are needed; if either is missing, the click does nothing.
        if (UEGlobal.GetHostPlayer().GetLeague() == null)
        {
            UEGlobal.GetUIMan().OpenDialog<DlgLeagueJoinOrCreate>(false);
        }
        else
        {
            UELeague league = UEGlobal.GetHostLeague();
            if (league == null || league.GetDetail() == null)
            {
                return;
            }

            LEAGUE_CASTES caste = league.GetDetail().GetCaste(UEGlobal.GetHostPlayerID());
            // The caste is compared as an integer with entry [1, 2] of the league rights table.
            // The league dialog opens on its second tab (cell 1) only when all of these hold: the
            // caste reaches that value, the league has pending applications, and the button shows
            // a visible New red point. If the member dialog then exists, its second tab is
            // selected too. In every other case the league dialog opens normally and the league
            // data is requested again.
            if ((int)caste >= UELeagueDef.LEAGUE_RIGTH_DICT[1, 2] && 
                league.GetDetail().GetLeagueApplyList().Count > 0 && ButtonLeague.GetRedPointType() == DlgButton.RedPointType.New && ButtonLeague.IsRedPointNodeShow())
            {
                DlgLeagueMain leagueMain = UEGlobal.GetUIMan().OpenDialog<DlgLeagueMain>(false);
                if(leagueMain != null)
                {
                    leagueMain._gridViewTab.SelectCell(1, true);
                    // GetDialog, not OpenDialog, is used here, so the member tab is selected only
                    // if that dialog already exists after the league tab was chosen.
                    DlgLeagueMemberMain member = UEGlobal.GetUIMan().GetDialog<DlgLeagueMemberMain>();
                    if (member != null)
                    {
                        member._gridViewTab.SelectCell(1, true);
                    }
                }
                
            }
            else
            {
                UEGlobal.GetUIMan().OpenDialog<DlgLeagueMain>(false);
                if (UEGlobal.GetLeagueMan() != null)
                {
                    UEGlobal.GetLeagueMan().RequestHostPlayerLeague();
                }
            }
           
        }
    }
    private void ButtonPVPClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgArenaMain>(false);
    }
    private void ButtonRanksClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgRanksMain>(false);
    }

    private void ButtonAuctionClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgAuctionMain>(false);
    }

    private void ButtonTitleClick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgAdventureName>(false);
    }

    private void ButtonRandomClick()
    {
        if (UEPlayerUtil.IsHostInInstance())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("CAN_NOT_OPEN_INSTANCE"), DlgTipMan.MessageType.ERROR);
            return;
        }
        UEGlobal.GetUIMan().OpenDialog<DlgDungeonRandom>(false);
    }
    /// <summary>
    /// The text starts empty, so with no host task manager the label is cleared. Otherwise the
    /// manager writes the result for all daily task types into the string by reference.
    /// </summary>
    public void RefreshDailyTaskState()
    {
        string stateText = string.Empty;
        UEHostTask hostTask = UEGlobal.GetHostTaskMan();
        if (hostTask != null)
        {
            hostTask.GetDailyTaskCompleteResult(ref stateText, UETaskUIMan.TASK_DATELY_TYPE.ALL);
        }

        if(_dailyTaskState != null)
        {
            _dailyTaskState.text = stateText;
        }
    }

    private void CheckTeamMatchFlag()
    {
        // With no team dungeon manager the flags keep whatever state they already had.
        if (UEGlobal.GetTeamDungeonMan() != null)
        {
            List<UETeamPlatformBaseMan.RegisterInfo> reginfoList = UEGlobal.GetTeamDungeonMan().RegisterInfoList;
            bool isMatching = false;
            bool isRegisted = false;
            for (int i = 0; i < reginfoList.Count; i++)
            {
                // Only the first entry with a registered state counts; the loop stops there, so at
                // most one of isMatching and isRegisted can be true.
                if (reginfoList[i].state != UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister)
                {
                    if (reginfoList[i].type == UETeamPlatformBaseMan.ClientPlatformType.RANDOM_INSTANCE)
                    {
                        isRegisted = true;
                    }
                    else if (reginfoList[i].type == UETeamPlatformBaseMan.ClientPlatformType.TEAM_INSTANCE)
                    {
                        isMatching = true;
                    }
                    break;
                }
            }
            // Worked case: entries [UnRegister, registered RANDOM_INSTANCE] give isRegisted true
            // and isMatching false, so only the registered flag shows. An empty list, or one
            // holding only UnRegister entries, hides the match and registered flags and shows the
            // unregistered flag. The two random flags are always set to opposite states.
            if (TeamMatchFlag != null)
            {
                TeamMatchFlag.SetActive(isMatching);
            }
            if (RegistRandomFlag != null)
            {
                RegistRandomFlag.SetActive(isRegisted);
            }
            if (UnRegistRandomFlag != null)
            {
                UnRegistRandomFlag.SetActive(!isRegisted);
            }
        }
    }

    public override void OnHide()
    {
        base.OnHide();

        // The experience dialog that Tick keeps reopening is hidden together with the menu.
        UEGlobal.GetUIMan().HideDialog<DlgExpProgress>();
    }
}
