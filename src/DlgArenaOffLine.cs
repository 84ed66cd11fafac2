/*
 * Drives the offline arena screen. OnInit clears the display, sends the ladder data query and
 * wires the buttons, after which RefreshChallengeTimes and RefreshChallengePlayers receive the
 * results. RefreshChallengePlayers decodes each ranked entry into an ArenaOffLineParam, sorts the
 * entries by rank and rebuilds the grid, whose enemy cards call SendChallengeOfflinePlayer. With
 * no attempts left, a challenge turns into an offer to buy one, priced by how many have already
 * been bought, and confirming sends the purchase command. The chosen opponent is kept in a static
 * field.
 */
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;
using System;
using System.Collections.Generic;
using System.Linq;

public class DlgArenaOffLine : DlgPanel
{
    public DlgButton _returnBtn;

    public UILabel _hostRank;
    public UILabel _maxRank;
    public UILabel _fightPower;
    public UILabel _leftChallengeTimesLabel;
    public DlgButton _buyMoreChallengeTimesBtn;
    public DlgButton _prizeInfoBtn;
    public DlgButton _rankListBtn;
    public DlgButton _fightRecordBtn;
    public DlgButton _refreshBtn;
    public DlgButton HelpBtn;
    public UILabel _awardDiamond;
    public UILabel _awardToken;
    public UISprite _hostIcon;

    public DlgSimpleGridView _simpleGridView;

    /// <summary>
    /// The remaining count gates challenges, and the bought count picks the price tier in
    /// PopChargeCountMsgBox.
    /// </summary>
    private int _leftChallengeTimes;
    private int _cashChallengeTimes;
    private int _totalChallengeTimes;

    private List<ArenaOffLineParam> _playerList = new List<ArenaOffLineParam>();

    private GetPvpTopSpec_Re _data;

    /// <summary>
    /// View model passed to DlgArenaEnemyCell. leagueName defaults to empty because the NPC branch
    /// never sets it.
    /// </summary>
    public class ArenaOffLineParam
    {
        public long roleID;
        public string name;
        public string leagueName = string.Empty;
        public byte prof;
        public int rank;
        public byte lv;
        public int fightPower;
        public int gender;
        public int rewardCount;
    }

    /// <summary>
    /// Static, so the last chosen opponent outlives this panel instance.
    /// </summary>
    public static ArenaOffLineParam _lastChoosedEnemyInfo;

    public override void OnInit()
    {
        base.OnInit();

        // ResetContent hides the grid until the first player list arrives.
        ResetContent();
        RefreshUIData();

        if (_returnBtn != null)
            _returnBtn.SetOnClickCallback(this.BackToArena);
        // Refresh only re-sends the ladder query; the screen changes only when results come back
        // through the public refresh methods.
        _refreshBtn.SetOnClickCallback(RefreshUIData);
        _prizeInfoBtn.SetOnClickCallback(OnClickAwardInfoBtn);
        _fightRecordBtn.SetOnClickCallback(OnClickCombatLogBtn);
		_rankListBtn.SetOnClickCallback(OnClickRankListBtn);
        _buyMoreChallengeTimesBtn.SetOnClickCallback(PopChargeCountMsgBox);
        if (HelpBtn != null)
            HelpBtn.SetOnClickCallback(HelpBtnHandler);
        
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player != null && _hostIcon != null)
            _hostIcon.spriteName = UEPlayerUtil.GetHeadIcon(player.Profession, player.Gender);
    }

    private void HelpBtnHandler()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgArenaAwardDesc>();
    }

    private void BackToArena()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgArenaMain>();
        this.Close();
    }

    private void OnClickRankListBtn()
    {
        DlgRanksMain ranksMain = UEGlobal.GetUIMan().OpenDialog<DlgRanksMain>();
        if (ranksMain != null)
        {
            ranksMain.SelectRank(DlgRanksMain.RankType.PLYAER_OFFLINE_ARENA_RANK);
        }
    }

    private void OnClickAwardInfoBtn()
    {
        if (_data == null)
            return;
        
        DlgArenaAwardInfo arenaAwardInfo = UEGlobal.GetUIMan().OpenDialog<DlgArenaAwardInfo>();
        if (arenaAwardInfo != null)
        {
            arenaAwardInfo.Init(_data.selfrank);
        }
    }

    private void OnClickCombatLogBtn()
    {
        DlgArenaCombatLog combatLog = UEGlobal.GetUIMan().OpenDialog<DlgArenaCombatLog>();
    }

    /// <summary>
    /// Grid callback. Cells past the end of the player list are hidden, so the grid can have more
    /// slots than opponents.
    /// </summary>
    public void OnCreatePlayerCell(DlgGridCell item, int index)
    {
        if (_playerList == null)
        {
            item.Hide();
            return;
        }

        if (index < _playerList.Count)
        {
            item.Show();
            DlgArenaEnemyCell offlineCell = item.GetComponentInChildren<DlgArenaEnemyCell>();
            if (offlineCell != null)
            {
                offlineCell.Init(_playerList[index], SendChallengeOfflinePlayer);
            }
        }
        else
        {
            item.Hide();
        }
    }

    private void RefreshUIData()
    {
        UEC2SCmd.CmdQueryPvpLadderData();
    }

    public void ResetContent()
    {
        _hostRank.text = string.Empty;
        _maxRank.text = string.Empty;
        _fightPower.text = string.Empty;
        _leftChallengeTimesLabel.text = string.Empty;
        // The award labels show 0 rather than blank until a rank-based award is found.
        _awardDiamond.text = "0";
        _awardToken.text = "0";
        _simpleGridView.gameObject.SetActive(false);
    }

    public void RefreshChallengeTimes(int leftTimes, int cashTimes, int totalTimes)
    {
        _leftChallengeTimes = leftTimes;
        _cashChallengeTimes = cashTimes;
        _totalChallengeTimes = totalTimes;

        _leftChallengeTimesLabel.text = _leftChallengeTimes.ToString();
    }
    
    public void RefreshChallengePlayers(GetPvpTopSpec_Re newData)
    {
        if (newData == null)
            return;

        // The reply is kept for the award info button, which does nothing until a reply has
        // arrived.
        _data = newData;

        _playerList.Clear();

        _hostRank.text = newData.selfrank.ToString();
        _maxRank.text = newData.high_rank.ToString();

        PVPLADDER_CONFIG pvpLadderConfig = UEDataUtil.GetPVPLadderConfig();

        UEHostPlayer Player = UEGlobal.GetHostPlayer();
        if (Player != null)
            _fightPower.text = Player.FightPower.ToString();

        if (newData.items != null && newData.items.Count > 0)
        {
            for (int i = 0; i < newData.items.Count; i++)
            {
                TopItem topItem = newData.items[i] as TopItem;
                if (topItem != null)
                {
                    PvpLadderBrief ladderRecord = new PvpLadderBrief();
                    OctetsStream infoOs = OctetsStream.wrap(topItem.extdata);
                    if (infoOs != null)
                    {
                        ladderRecord.unmarshal(infoOs);
                        ArenaOffLineParam paramCell = new ArenaOffLineParam();
                        paramCell.roleID = topItem.roleid;
                        // NPC entries take their name from the monster config and keep an empty
                        // league name. Player entries decode both the name and the league name
                        // from marshalled bytes.
                        if (UENetDef.IsNPCID(paramCell.roleID))
                        {
                            paramCell.name = string.Empty;
                            DATA_TYPE dataType = DATA_TYPE.DT_INVALID;
                            MONSTER_CONFIG moConfig = UEGlobal.GetDataMan().GetData((uint)topItem.roleid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as MONSTER_CONFIG;
                            if (moConfig != null)
                            {
                                paramCell.name = moConfig.name;
                            }
                        }
                        else
                        {
                            paramCell.name = UEDataUtil.UnmarshalString(topItem.name);
                            paramCell.leagueName = UEDataUtil.UnmarshalString(ladderRecord.league_name);
                        }
                        paramCell.prof = topItem.prof;
                        // poslist is matched to items by index. When poslist is shorter, the error
                        // is logged and the rank stays 0, which also blocks that card's challenge.
                        if (i < newData.poslist.Count)
                        {
                            paramCell.rank = (int)newData.poslist[i];
                        }
                        else
                        {
                            BelraVex.UELogMan.LogError("offline arena data does not match!");
                        }
                        paramCell.lv = ladderRecord.level;
                        paramCell.fightPower = (int)ladderRecord.fight_value;
                        paramCell.gender = ladderRecord.gender;

                        //Reward
                        if (pvpLadderConfig != null)
                            paramCell.rewardCount = pvpLadderConfig.GetNewHighRankAward(newData.high_rank, paramCell.rank);

                        _playerList.Add(paramCell);
                    }
                }
            }
        }

        // The sort runs before the grid is rebuilt, so cells are created in ascending rank order.
        SortPlayerList();

        _simpleGridView.gameObject.SetActive(true);
        _simpleGridView.Init(OnCreatePlayerCell, null);
        _simpleGridView.UpdateView();

        //当前排名奖励情况
        if (pvpLadderConfig != null)
        {
            // A negative index means the own rank matches no award tier, and the award labels keep
            // their earlier text.
            int index = pvpLadderConfig.GetCurIndex(_data.selfrank);
            if (index >= 0)
            {
                if (_awardDiamond != null)
                    _awardDiamond.text = pvpLadderConfig.dataArray[index].daily_award_cash.ToString();
                if (_awardToken != null)
                    _awardToken.text = pvpLadderConfig.dataArray[index].daily_award_token.ToString();
            }
        }
    }

    /// <summary>
    /// An in-place bubble sort ascending by rank; ranks 7, 3, 5 end up as 3, 5, 7.
    /// </summary>
    private void SortPlayerList()
    {
        if (_playerList == null)
            return;

        //Sort
        for (int i = 0; i < _playerList.Count - 1; i++)
        {
            for (int j = 0; j < _playerList.Count - 1 - i; j++)
            {
                ArenaOffLineParam curParam = _playerList[j];
                ArenaOffLineParam nextParam = _playerList[j + 1];

                if (curParam.rank > nextParam.rank)
                {
                    ArenaOffLineParam tmp = _playerList[j];
                    _playerList[j] = _playerList[j + 1];
                    _playerList[j + 1] = tmp;
                }
            }
        }
    }

    private void SendChallengeOfflinePlayer(long roleID, int rank)
    {
        // With no attempts left, the purchase prompt is shown instead of sending a challenge.
        if (_leftChallengeTimes < 1)
        {
            PopChargeCountMsgBox();
            return;
        }

        if (UEPlayerUtil.IsHostInInstance())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_OFFLINE_REGISTER_ERRO_INDUNGEON"), DlgTipMan.MessageType.ERROR);
            return;
        }

        // Stores the matching param; if several entries share the id, the last one wins.
        if (_playerList != null)
        {
            for (int i = 0; i < _playerList.Count; i++)
            {
                if (_playerList[i].roleID == roleID)
                {
                    _lastChoosedEnemyInfo = _playerList[i];
                }
            }
        }

        UEC2SCmd.CmdCreateInstance(1447u, roleID, rank);
    }

    /// <summary>
    /// Builds the prompt to buy one more attempt. The price table comes from the config named by
    /// the special id config, and the bought count indexes it, clamped to the last entry. With
    /// three prices, one purchase selects the second price and five purchases select the third. The
    /// prompt appears only if CheckCash passes, and the price goes to the confirm callback as its
    /// first payload.
    /// </summary>
    private void PopChargeCountMsgBox()
    {
        SPECIAL_ID_CONFIG specialConfig = UEDataUtil.GetSpecialIDConfig();
        if (specialConfig == null)
            return;

        DATA_TYPE dt;
        DUNGEON_TIMES_PRICE_CONFIG priceConfig = UEGlobal.GetDataMan().GetData((uint)specialConfig.buy_pvpladder_cash_tid, ID_SPACE.ID_SPACE_CONFIG, out dt) as DUNGEON_TIMES_PRICE_CONFIG;
        if (priceConfig == null)
            return;

        int cashIndex = _cashChallengeTimes + 1 <= priceConfig.price_conf.Length ? _cashChallengeTimes : priceConfig.price_conf.Length - 1;
        string iqfMessage = string.Format(UEGlobal.GetString("ARENA_OFFLINE_CHARGE_COUNT_NOTICE"), priceConfig.price_conf[cashIndex].ToString());
        int cash = priceConfig.price_conf[cashIndex];
        long costCash = 0;

        UEHostTreasure Treasure = UEGlobal.GetHostTreasure();
        if (Treasure == null)
            return;
        if (Treasure.CheckCash(cash, ref costCash, true, true))
        {
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, iqfMessage, UEGlobal.GetString("ARENA_OFFLINE_CHARGE_COUNT_TITLE"), DelegateConfirmBuyCallBack, cash);
        }
    }

    /// <summary>
    /// Unboxes the price sent with the prompt and checks cash again before sending the charge
    /// command. The command itself carries no price, so the payload only drives this local check.
    /// </summary>
    private void DelegateConfirmBuyCallBack(DlgMsgBox.MB_BUTTON whickBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whickBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            if (info1 != null)
            {
                int cost = (int)info1;
                long costCash = 0;
                UEHostTreasure Treasure = UEGlobal.GetHostTreasure();
                if (Treasure == null)
                    return;
                if (Treasure.CheckCash(cost, ref costCash, true, true))
                {
                    UEC2SCmd.CmdPlayerChargePvpladderCount();
                }
            }
        }
    }
}
