/*
 * Runs the 3v3 arena lobby panel. OnInit hooks up every button and fills the title scroll view,
 * choosing the first usable owned title found in the title config. OnShow asks the server for
 * arena info. UpdateArenaInfo copies rank, weekly and today counts, reward amounts and the
 * award-ready flag from the arena manager into labels, then calls RefreshRegisterState to decide
 * which of the join, buy-ticket and cancel buttons appear. Registering may first show a network
 * warning that the player must confirm. Cancelling is refused once a match is found and for
 * non-leaders. A record reset is priced by how many resets have already been used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LANRAREL.Common;
using LANRAREL.Rpcdata;


/// <summary>
/// 3V3竞技场的UI
/// </summary>
public class DlgArena3V3 : DlgPanel
{
    //返回按钮
    public DlgButton _returnBtn;
    //排名
    public UILabel RankLabel;
    //周胜场数
    public UILabel WeekWinLabel;
    //周负场数
    public UILabel WeekFailLabel;
    //今日连胜次数
    public UILabel WinTodayLabel;
    //报名按钮
    public DlgButton JoinBtn;
    //取消报名按钮
    public DlgButton CancelBtn;
    //购买资格按钮
    public DlgButton TicketBtn;
    //帮助按钮
    public DlgButton HelpBtn;
    //今日失败标志
    public GameObject[] TodayFailFlags;
    //重置战绩按钮
    public DlgButton ResetButton;
    //奖励按钮
    public DlgButton Awardbutton;
    //称号显示
    public DlgScrollView TitleView;
    //查看排行榜按钮
    public DlgButton RankButton;
    //魔盒奖励可领取标志
    public GameObject MailAwardFlag;
    //连胜元宝数量
    public UILabel CashAwardLabel1;
    //失败元宝数量
    public UILabel CashAwardLabel2;
    //连胜魔晶数量
    public UILabel MoneyAwardLabel1;
    //失败魔晶数量
    public UILabel MoneyAwardLabel2;

    //称号配置
    private List<UIDataArena3v3Title> mTitleConfigs;

    public override void OnInit()
    {
        base.OnInit();

        if (JoinBtn != null)
        {
            JoinBtn.SetOnClickCallback(ArenaRegisterHandler);
        }
        if (CancelBtn != null)
        {
            CancelBtn.SetOnClickCallback(ArenaCancelHandler);
        }
        if (TicketBtn != null)
        {
            TicketBtn.SetOnClickCallback(ArenaTicketHandler);
        }
        if (HelpBtn != null)
        {
            HelpBtn.SetOnClickCallback(HelpBtnHandler);
        }
        if (_returnBtn != null)
        {
            _returnBtn.SetOnClickCallback(BackToArena);
        }

        if (ResetButton != null)
        {
            ResetButton.SetOnClickCallback(ResetHandler);
        }

        if (Awardbutton != null)
        {
            Awardbutton.SetOnClickCallback(AwardHandler);
        }

        if (RankButton != null)
        {
            RankButton.SetOnClickCallback(RankHandler);
        }

        // Titles are checked in the order the title manager lists them, and each usable one is
        // compared against every config entry. The first match sets selectIndex, and the outer
        // break stops the search there. For example, titleInfo [A unusable, B usable and equal to
        // config entry 2] gives selectIndex 2.
        UETitleMan titelMan = UEGlobal.GetTitleMan();

        mTitleConfigs = UIDataUtil.GetLstArena3v3Title();
        // -1 means no usable owned title matched any config entry.
        int selectIndex = -1;
        if (titelMan != null && titelMan.titleInfo != null && mTitleConfigs != null)
        {
            for (int i = 0; i < titelMan.titleInfo.Count; i++)
            {
                if (titelMan.titleInfo[i].CanUse == true)
                {
                    for (int j = 0; j < mTitleConfigs.Count; j++)
                    {
                        if (titelMan.titleInfo[i].id == mTitleConfigs[j].titleId)
                        {
                            selectIndex = j;
                            break;
                        }
                    }
                }
                if (selectIndex != -1)
                {
                    break;
                }
            }
        }
        // With no match, selection falls back to the last config entry. Three entries give index
        // 2.
        if (selectIndex == -1)
        {
            selectIndex = mTitleConfigs.Count - 1;
        }
        if (TitleView != null)
        {
            // The view gets one cell per config entry. CreateTitleCell fills a cell from
            // mTitleConfigs by index, so mTitleConfigs must be set before this call. The chosen
            // index is then handed to UpdateView.
            TitleView.Init(mTitleConfigs.Count, CreateTitleCell, SelectTitleCell);
            TitleView.UpdateView(selectIndex);
        }
    }

    //创建称号条目
    private void CreateTitleCell(DlgGridCell cell, int index)
    {
        DlgArena3V3TitleCell tcell = cell.GetComponent<DlgArena3V3TitleCell>();
        if (tcell != null)
        {
            // The cell index maps directly onto mTitleConfigs, so the cell count and the list
            // length must stay in step.
            tcell.SetInfo(mTitleConfigs[index]);
        }
    }

    //选择称号条目
    private void SelectTitleCell(DlgGridCell cell, int index)
    {

    }

    //返回竞技场总UI
    private void BackToArena()
    {
        // Opens the main arena dialog first, then closes this panel.
        UEGlobal.GetUIMan().OpenDialog<DlgArenaMain>(false);
        Close();
    }

    //打开帮助说明
    private void HelpBtnHandler()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgArena3V3Help>(false);
    }

    //显示
    public override void OnShow()
    {
        // Asks for fresh arena data each time the panel is shown. The labels are not touched here;
        // UpdateArenaInfo fills them from the arena manager.
        base.OnShow();

        //拉取排名信息
        UEC2SDlv.GetArenaInfo();
    }

    //更新竞技场大厅UI信息
    public void UpdateArenaInfo()
    {
        UEArenaMan arenaMan = UEGlobal.GetArenaMan();
        if (arenaMan == null)
        {
            return;
        }

        //排名
        if (RankLabel != null)
        {
            // A rank of 0 is shown as the localized NO_RANK text instead of the number.
            if (arenaMan.MyRank == 0)
            {
                RankLabel.text = UEGlobal.GetString("NO_RANK");
            }
            else
            {
                RankLabel.text = arenaMan.MyRank.ToString();
            }
        }

        //周胜场数
        if (WeekWinLabel != null)
        {
            WeekWinLabel.text = arenaMan.WeekWinNum.ToString();
        }

        //周负场数
        if (WeekFailLabel != null)
        {
            WeekFailLabel.text = arenaMan.WeekFailNum.ToString();
        }
        
        //今日胜场数
        if (WinTodayLabel != null)
        {
            WinTodayLabel.text = arenaMan.TodayWinNum.ToString();
        }

        //今日失败次数
        if (TodayFailFlags != null)
        {
            for (int i = 0; i < TodayFailFlags.Length; i++)
            {
                if (TodayFailFlags[i] == null)
                {
                    continue;
                }
                // Shows the first TodayFailNum flags and hides the rest. With 3 flags and
                // TodayFailNum 2, flags 0 and 1 are on and flag 2 is off. Null slots are skipped
                // so they don't stop the loop.
                if (i < arenaMan.TodayFailNum)
                {
                    TodayFailFlags[i].SetActive(true);
                }
                else
                {
                    TodayFailFlags[i].SetActive(false);
                }
            }
        }

        //奖励显示
        ARENA_CONFIG config = UEDataUtil.GetArenaConfig();
        if (config != null)
        {
            int moneyAward1 = 0, moneyAward2 = 0, cashAward1 = 0, cashAward2 = 0;
            // With no ticket and no games played today, every reward label shows 0. Otherwise
            // today's win count picks the row in each award table.
            if ((arenaMan.ArenaTicketStatus == UEArenaMan.TICKET_STATUS.TICKET_STATUS_NULL)
                && arenaMan.TodayWinNum == 0 && arenaMan.TodayFailNum == 0)
            {
                moneyAward1 = 0;
                moneyAward2 = 0;
                cashAward1 = 0;
                cashAward2 = 0;
            }
            else
            {
                // TodayWinNum is the row index, and slot 0 and slot 1 of that row feed label 1 and
                // label 2. For example, TodayWinNum 2 with row 2 awards [100, 50] shows 100 and
                // 50. A win count past the table end, or a row with fewer slots, leaves that value
                // at 0.
                if (arenaMan.TodayWinNum < config.moneyAwards.Length)
                {
                    if (config.moneyAwards[arenaMan.TodayWinNum].awards.Length > 0)
                    {
                        moneyAward1 = config.moneyAwards[arenaMan.TodayWinNum].awards[0].mount;
                    }
                    if (config.moneyAwards[arenaMan.TodayWinNum].awards.Length > 1)
                    {
                        moneyAward2 = config.moneyAwards[arenaMan.TodayWinNum].awards[1].mount;
                    }
                }
                if (arenaMan.TodayWinNum < config.cashAwards.Length)
                {
                    if (config.cashAwards[arenaMan.TodayWinNum].awards.Length > 0)
                    {
                        cashAward1 = config.cashAwards[arenaMan.TodayWinNum].awards[0].mount;
                    }
                    if (config.cashAwards[arenaMan.TodayWinNum].awards.Length > 1)
                    {
                        cashAward2 = config.cashAwards[arenaMan.TodayWinNum].awards[1].mount;
                    }
                }
            }

            if (MoneyAwardLabel1 != null)
            {
                MoneyAwardLabel1.text = moneyAward1.ToString();
            }
            if (MoneyAwardLabel2 != null)
            {
                MoneyAwardLabel2.text = moneyAward2.ToString();
            }
            if (CashAwardLabel1 != null)
            {
                CashAwardLabel1.text = cashAward1.ToString();
            }
            if (CashAwardLabel2 != null)
            {
                CashAwardLabel2.text = cashAward2.ToString();
            }
        }

        //魔盒奖励可领取标志
        if (MailAwardFlag != null)
        {
            // The flag appears only with a ticket held and exactly 5 wins or exactly 3 losses
            // today. Other counts hide it.
            if ((arenaMan.ArenaTicketStatus != UEArenaMan.TICKET_STATUS.TICKET_STATUS_NULL)
                && (arenaMan.TodayWinNum == 5 || arenaMan.TodayFailNum == 3))
            {
                MailAwardFlag.SetActive(true);
            }
            else
            {
                MailAwardFlag.SetActive(false);
            }
        }

        //更新报名状态
        RefreshRegisterState();
    }

    //根据服务器状态更新状态
    public void RefreshRegisterState()
    {
        // When unregistered, a player without a ticket sees only the buy-ticket button and a
        // ticket holder sees only join. In every other state, including a missing arena manager,
        // only cancel is shown.
        if (UEGlobal.GetArenaMan() != null 
            && UEGlobal.GetArenaMan().GetArenaState() == UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister)
        {
            if (UEGlobal.GetArenaMan().ArenaTicketStatus == UEArenaMan.TICKET_STATUS.TICKET_STATUS_NULL)
            {
                if (JoinBtn != null)
                {
                    JoinBtn.Show(false);
                }
                if (TicketBtn != null)
                {
                    TicketBtn.Show(true);
                }
            }
            else
            {
                if (JoinBtn != null)
                {
                    JoinBtn.Show(true);
                }
                if (TicketBtn != null)
                {
                    TicketBtn.Show(false);
                }
            }

            if (CancelBtn != null)
            {
                CancelBtn.Show(false);
            }
        }
        else
        {
            if (JoinBtn != null)
            {
                JoinBtn.Show(false);
            }
            if (TicketBtn != null)
            {
                TicketBtn.Show(false);
            }
            if (CancelBtn != null)
            {
                CancelBtn.Show(true);
            }
        }
    }

    //报名处理
    private void ArenaRegisterHandler()
    {
        // Nothing happens unless the manager exists, CheckCanRegister returns true and the game
        // object exists.
        if (UEGlobal.GetArenaMan() != null 
            && UEGlobal.GetArenaMan().CheckCanRegister() == true
            && UEGlobal.GetGame() != null)
        {
            //网络状态检测
            UELocalInfo localInfo = UEGlobal.GetGame().LocalInfo;
            // Starts as GOOD, so a missing LocalInfo goes straight to registration without a
            // warning.
            PING_STATE pingCounter = PING_STATE.GOOD;
            if (localInfo != null)
            {
                float percent = 0.0f;
                pingCounter = localInfo.GetPingPercent(ref percent);
            }
            // States are compared by order, so MIDDLE_LOWER and anything ranked after it bring up
            // an OK/Cancel warning. RegisterConfirm then decides whether to register.
            if (pingCounter >= PING_STATE.MIDDLE_LOWER)
            {
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("ARENA_LOW_NET"),
                    UEGlobal.GetString("ARENA_3V3"), RegisterConfirm, null, null, null, false, false, false);
            }
            else
            {
                DoRegishter();
            }
        }
    }
    /// <summary>
    /// Only the OK button goes on to register. Cancel, or any other button, does nothing.
    /// </summary>
    private void RegisterConfirm(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            DoRegishter();
        }
    }
    private void DoRegishter()
    {
        if (UEGlobal.GetArenaMan() != null)
        {
            UEGlobal.GetArenaMan().DoRegister(0, 0);
        }
    }
    //报名取消处理
    private void ArenaCancelHandler()
    {
        if (UEGlobal.GetArenaMan() != null)
        {
            // Once a match is found or players are readying, cancelling is refused with an error
            // and no request is sent.
            if(UEGlobal.GetArenaMan().GetArenaState() == UETeamPlatformBaseMan.TeamPlatform_STATE.MatchOk
                || UEGlobal.GetArenaMan().GetArenaState() == UETeamPlatformBaseMan.TeamPlatform_STATE.Ready
                || UEGlobal.GetArenaMan().GetArenaState() == UETeamPlatformBaseMan.TeamPlatform_STATE.AllReady)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("TEAM_MATCH_CANCEL_ERRO"), DlgTipMan.MessageType.ERROR);
                return;
            }

            // Already unregistered, so there is nothing to cancel and no message is shown.
            if (UEGlobal.GetArenaMan().GetArenaState() == UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister)
            {
                return;
            }

            UEHostPlayer host = UEGlobal.GetHostPlayer();
            // A team member who is not the leader gets an error. A host player with no team, or no
            // host player at all, falls through and cancels.
            if (host != null && host.Team != null && host.Team.GetLeaderId() != host.CID)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("TEAM_MATCH_ONLY_LEADER"), DlgTipMan.MessageType.ERROR);
                return;
            }

            UEGlobal.GetArenaMan().DoRegisterCancel(0);
        }
    }
    
    //购买资格处理
    private void ArenaTicketHandler()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgArena3V3Ticket>(false);
    }

    //重置处理
    private void ResetHandler()
    {
        ARENA_CONFIG config = UEDataUtil.GetArenaConfig();
        if (config != null)
        {
            DATA_TYPE dataType;
            DUNGEON_TIMES_PRICE_CONFIG resetConfig =
                UEGlobal.GetDataMan().GetData((uint)config.cash_reset_tid, ID_SPACE.ID_SPACE_CONFIG, out dataType)
                    as DUNGEON_TIMES_PRICE_CONFIG;
            if (resetConfig != null && UEGlobal.GetArenaMan() != null)
            {
                // ResetTimes counts resets already used, and price_conf holds one price per reset.
                // When the count reaches the array length no resets are left, and this check also
                // keeps the index below in range.
                if (UEGlobal.GetArenaMan().ResetTimes >= resetConfig.price_conf.Length)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_RESETRECORD_NO_TIMES"), DlgTipMan.MessageType.ERROR);
                    return;
                }
                // The next reset's price is indexed by resets used. With prices [10, 20, 40] and
                // ResetTimes 1, the price is 20.
                int price = resetConfig.price_conf[UEGlobal.GetArenaMan().ResetTimes];
                UEHostTreasure hostTrea = UEGlobal.GetHostTreasure();
                Int64 bind = 0;
                // The confirm box only appears when CheckCash returns true. bind comes back
                // through ref, and bind and price minus bind are passed as the box's extra info.
                if (hostTrea != null && hostTrea.CheckCash(price, ref bind, true, true))
                {
                    UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, string.Format(UEGlobal.GetString("ARENA_RESETRECORD_PRICE"), price),
                        UEGlobal.GetString("AREAN_RESETRECORD_TITLE"), ResetConfirm, bind, price - bind);
                }
            }
        }
    }

    //领奖处理
    private void AwardHandler()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgArena3V3Award>(false);
    }

    //确认重置
    void ResetConfirm(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            // The reset command goes out only on OK. The info values passed with the message box
            // are not read here.
            UEC2SCmd.Arena3V3ResetRecord();
        }
    }

    //查看排行榜
    private void RankHandler()
    {
        // Opens the rankings dialog and, if it came back, switches it to the 3v3 ranking.
        DlgRanksMain dlg = UEGlobal.GetUIMan().OpenDialog<DlgRanksMain>(false);
        if (dlg != null)
        {
            dlg.SelectRank(DlgRanksMain.RankType.ARENA3V3_RANK);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        
        // Drops the title list after base cleanup, so cell callbacks must not run after destroy.
        mTitleConfigs = null;
    }

}
