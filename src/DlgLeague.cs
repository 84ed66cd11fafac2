/*
 * Shows the host player's league panel: level, name, announcement, ID, reputation and money
 * progress, member counts, and buttons for upgrading, donating, renaming and editing the
 * announcement. OnInit wires the buttons and the announcement input, then calls SetData, which
 * reads the host league, its detail and the league config and fills the widgets from them,
 * stopping early if any of the three is missing. Values that depend on level index the config's
 * level-up table at level minus one: require_repus[0] is the reputation target and
 * require_repus[1] feeds the money label. Editing the announcement reveals SureBtn, and
 * SetAnnounce writes the given text into the input and hides SureBtn again.
 */
using System;
using System.Text;
using UnityEngine;

public class DlgLeague : DlgPanel
{
    /// <summary>
    /// Highest league level; at this level the upgrade button is hidden.
    /// </summary>
    private const int LEAGUE_MAX_LEVEL = 10;

	public UILabel LvLabel;
	public UILabel NameLabel;
    public UILabel AnnoucementLabel;
	public UILabel LevelProgressLabel;
	public UIProgressBar LevelProgress;
    public DlgButton LevelBtn;
    public UILabel MoneyProgressLabel;
    public UIProgressBar MoneyProgress;
    public DlgButton DonationBtn;
    public DlgButton ChangeNameBtn;
    public UILabel PlayerNumLabel;
    public UILabel PreparatoryNumLabel;
    public UILabel LeagueIDLabel;
    public UILabel LeagueUpgradeNeedMoneyLabel;
	public UILabel LeagueDonationCounterLabel;
    public UIInput AnnounceInput;
    public DlgButton SureBtn;
    public UILabel ReserveMaxLabel;
    /// <summary>
    /// Host league cached by SetData and fetched again by UpgradeBtnOnClick.
    /// </summary>
    private UELeague mLeague;

    public override void OnInit()
    {
        base.OnInit();

        if (LevelBtn != null)
        {
            LevelBtn.SetOnClickCallback(UpgradeBtnOnClick);
        }
        if (DonationBtn != null)
        {
            DonationBtn.SetOnClickCallback(OnClickDonationBtn);
        }	
        if(SureBtn != null)
        {
            // Starts hidden; AnnounceEdit shows it from the input's change event, so the confirm
            // button appears only after the text is edited.
            SureBtn.gameObject.SetActive(false);
            SureBtn.SetOnClickCallback(OnAnnouceChangeClicked);
        }
		if (ChangeNameBtn != null)
        {
            ChangeNameBtn.SetOnClickCallback(OnNameChangeClicked);
        }

        if (AnnounceInput != null)
        {
            AnnounceInput.onChange.Add(new EventDelegate(AnnounceEdit));
        }

        // Widgets are filled only after all callbacks are attached.
        SetData();
	}

    public void SetData()
    {
        mLeague = UEGlobal.GetHostLeague();
        if (mLeague == null) return;

        UELeagueDetail detail = mLeague.GetDetail();
        if (detail == null) return;

        LEAGUE_CONFIG leagueConfig = UEDataUtil.GetLeagueConfig();
        if (leagueConfig == null) return;

        // Members without the announce right get the input component disabled.
        if (!detail.DoHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_ANNOUNCE))
        {
            AnnounceInput.enabled = false;
        }

        if (LvLabel != null)
            LvLabel.text = mLeague.GetLevel().ToString();

        if (NameLabel != null)
            NameLabel.text = mLeague.GetName();

        if (AnnoucementLabel != null)
            AnnoucementLabel.text = mLeague.GetAnnounce_Inner();

        // An empty inner announcement is replaced by the localized default text.
        if (string.IsNullOrEmpty(mLeague.GetAnnounce_Inner()))
        {
            AnnoucementLabel.text = UEGlobal.GetString("LEAGUE_ANNOUNCE_DEFAULT");
        }
        if (LeagueIDLabel != null)
        {
            LeagueIDLabel.text = mLeague.m_id.ToString();
        }

        if (LevelProgressLabel != null)
        {
            // Level is 1-based, so a level 3 league reads entry 2 of league_level_ups; reputation
            // type 1 is shown against require_repus[0].
            LevelProgressLabel.text = UIUtility.GetProgressText(mLeague.GetDetail().GetReputation(1),
                leagueConfig.league_level_ups[mLeague.GetLevel() - 1].require_repus[0].value);
        }

        if (LevelProgress != null)
        {
            // Float division gives the bar fill; for example 300 of 1200 required reputation gives
            // 0.25.
            LevelProgress.value = (float)mLeague.GetDetail().GetReputation(1) / (float)leagueConfig.league_level_ups[mLeague.GetLevel() - 1].require_repus[0].value;
        }
        if (LeagueUpgradeNeedMoneyLabel != null)
        {
            // The money needed for the next level is require_repus[1] of the same level entry.
            LeagueUpgradeNeedMoneyLabel.text = leagueConfig.league_level_ups[mLeague.GetLevel() - 1].require_repus[1].value.ToString();
        }
        // Shows full members against the cap the league manager returns for the current level,
        // e.g. "18/30"; the member list is only checked for null, and the counts come from the
        // league info.
        if (PlayerNumLabel != null && mLeague.GetDetail().GetLeagueMemberList() != null && (UEGlobal.GetLeagueMan() != null))
        {
            PlayerNumLabel.text = String.Format("{0}/{1}",mLeague.GetDetail().GetLeagueInfo().full_members_num, UEGlobal.GetLeagueMan().GetMaxMemberNum((uint)mLeague.GetLevel()));
        }

        if (PreparatoryNumLabel != null && mLeague.GetDetail().GetLeagueMemberList() != null && (UEGlobal.GetLeagueMan() != null))
        {
            PreparatoryNumLabel.text = String.Format("{0}/{1}", mLeague.GetDetail().GetLeagueInfo().reserve_members_num, UEGlobal.GetLeagueMan().GetMaxReserveNum((uint)mLeague.GetLevel()));
            // Reaching or exceeding the reserve cap shows the full marker.
            if (mLeague.GetDetail().GetLeagueInfo().reserve_members_num >= UEGlobal.GetLeagueMan().GetMaxReserveNum((uint)mLeague.GetLevel()))
            {
                ReserveMaxLabel.gameObject.SetActive(true);
            }
        }


        if (MoneyProgressLabel != null)
        {
            // Reputation type 2 is shown as a raw number and is compared with require_repus[1] in
            // the upgrade check below.
            MoneyProgressLabel.text = mLeague.GetDetail().GetReputation(2).ToString();
        }

        if (ChangeNameBtn != null)
        {
            // The host's caste is compared with the caste stored at column 2 of the rename-right
            // row in LEAGUE_RIGTH_DICT; at or above it the rename button is shown.
            if (mLeague.GetDetail().GetCaste(UEGlobal.GetHostPlayer().CID) >= (LEAGUE_CASTES)UELeagueDef.LEAGUE_RIGTH_DICT[(int)LEAGUE_RIGHTS.LEAGUE_PR_CHANGE_NAME, 2])
            {
                ChangeNameBtn.gameObject.SetActive(true);
            }
            else
            {
                ChangeNameBtn.gameObject.SetActive(false);
            }
        }

        if (LevelBtn != null)
        {
            // At max level the button is hidden and the level-up table is not read.
            if (mLeague.GetLevel() == LEAGUE_MAX_LEVEL)
            {
                LevelBtn.gameObject.SetActive(false);
            }
            else if (detail.DoHaveRight(LEAGUE_RIGHTS.LEAGUE_PR_LVLUP))
            {
                LevelBtn.gameObject.SetActive(true);
                // The button is enabled only when type 2 reputation reaches require_repus[1] and
                // type 1 reaches require_repus[0]; otherwise it stays visible but disabled.
                if (mLeague.GetDetail().GetReputation(2) >= leagueConfig.league_level_ups[mLeague.GetLevel() - 1].require_repus[1].value
                    && mLeague.GetDetail().GetReputation(1) >= leagueConfig.league_level_ups[mLeague.GetLevel() - 1].require_repus[0].value)
                {
                    LevelBtn.SetEnable(true, true);
                }
                else
                {
                    LevelBtn.SetEnable(false, true);
                }
            }
            else
            {
                // Without the level-up right the button is disabled, and its visibility is left as
                // it was.
                LevelBtn.SetEnable(false, true);
            }
        }
    }

    /// <summary>
    /// The donation counter reads "1/1" when any of the three listed tasks reports complete with
    /// argument 1, otherwise "0/1"; nothing changes if the task manager is missing.
    /// </summary>
    public override void OnShow()
    {
        base.OnShow();

        var taskMan = UEGlobal.GetHostTaskMan();
        if (taskMan == null) {
            return;
        }

		if (taskMan.IsTaskComplete(736, 1) || taskMan.IsTaskComplete(884, 1) || taskMan.IsTaskComplete(885, 1)) {
			LeagueDonationCounterLabel.text = "1/1";
		}
		else {
			LeagueDonationCounterLabel.text = "0/1";
		}
    }

	/// <summary>
	/// Asks for confirmation showing the money cost from the current level's config entry; only the
	/// OK button sends the level-up request, and this panel is not refreshed here.
	/// </summary>
	private void UpgradeBtnOnClick()
    {
        mLeague = UEGlobal.GetHostLeague();
        if (mLeague == null) return;

        LEAGUE_CONFIG leagueConfig = UEDataUtil.GetLeagueConfig();
        if (leagueConfig == null) return;

		// LEAGUE_UPGRADE_CONFIRM is a format string whose {0} receives require_repus[1] of the
		// current level.
		string content = String.Format(UEGlobal.GetString("LEAGUE_UPGRADE_CONFIRM"),leagueConfig.league_level_ups[mLeague.GetLevel()-1].require_repus[1].value);

		DlgMsgBox.DelegateMsgBox MsgBoxCallback =
		delegate(DlgMsgBox.MB_BUTTON witchbth, object info1, object info2, object info3)
		{
			if (witchbth == DlgMsgBox.MB_BUTTON.OK)
			{
				if (UEGlobal.GetLeagueMan() != null)
				{
					UEGlobal.GetLeagueMan().RequestLeagueLevelUp();
				}
			}
		};
		
		UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, content, string.Empty, MsgBoxCallback);
	}

	/// <summary>
	/// Opens the donation dialog, then closes both this panel and the main league dialog.
	/// </summary>
	private void OnClickDonationBtn()
	{
        UEGlobal.GetUIMan().OpenDialog<DlgLeagueDonation>(false);
        Close();
        UEGlobal.GetUIMan().CloseDialog<DlgLeagueMain>();
	}

    // 改变名字成功，刷新名字
    public void SetName(string newName)
    {
        if (NameLabel != null)
        {
            NameLabel.text = newName;
        }
    }

    /// <summary>
    /// Nothing changes unless both the input and the confirm button are assigned.
    /// </summary>
    public void SetAnnounce(string content)
    {
        if (AnnounceInput != null && SureBtn != null)
        {
            AnnounceInput.value = content;
            SureBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sends the input text only when it differs from the league's current inner announcement;
    /// unchanged text sends nothing and SureBtn stays visible.
    /// </summary>
    public void OnAnnouceChangeClicked()
    {
        UELeague league = UEGlobal.GetHostLeague();
        if (league == null) return;

        if (league.GetAnnounce_Inner() != AnnounceInput.value)
        {
            if (UEGlobal.GetLeagueMan() != null)
            {
                UEGlobal.GetLeagueMan().RequestLeagueAnnouce(AnnounceInput.value);
            }
        }
    }

    /// <summary>
    /// Renaming is refused with an error notice while the host player is fighting or during the
    /// league war activity time; otherwise the rename dialog opens and this panel is hidden rather
    /// than closed.
    /// </summary>
    public void OnNameChangeClicked()
    {
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null) return;

        UELeagueActivityMan actMan = UEGlobal.GetLeagueActivityMan();
        if (actMan == null) return;
        // 战斗中不操作
        if (hostPlayer.Fighting)
        {
           UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_OP_RENAME_IN_FIGHTING"),DlgTipMan.MessageType.ERROR,false);
            return;
        }
        // 战场中不操作
        else if (actMan.IsInActivityTime(UELeagueActivityMan.LeagueActivityType.War))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_OP_RENAME_IN_WAR"), DlgTipMan.MessageType.ERROR, false);
            return;
        }

        UEGlobal.GetUIMan().OpenDialog<DlgLeagueChangeName>(false);
        Hide();
    }

    /// <summary>
    /// Handles every change to the announcement input by showing the confirm button.
    /// </summary>
    public void AnnounceEdit()
    {
        SureBtn.gameObject.SetActive(true);
    }
}
