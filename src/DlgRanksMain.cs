/*
 * Builds the ranking screen's folding list of categories and switches which board is shown beside
 * it. OnPostInit reads the rank table from UIDataUtil.GetLstRank, keeps type-1 rows as roots and
 * groups rows by fromIndex as each root's sub-entries, then wires the scroll view to
 * OnCreateScrollCell and OnSelectScrollCell. Picking a root expands its sub list and, for roots
 * with a board of their own, hides the other boards and opens or reuses that one. Boards live in
 * _subUIDict by slot key, shared with DlgRanksMainCell through AddSubUI and GetIndex, and OnClose
 * closes them all.
 */
using System.Collections.Generic;
using UnityEngine;

public class DlgRanksMain : DlgPanel
{
    /// <summary>
    /// Must be assigned before OnPostInit, which uses it without a null check.
    /// </summary>
    public DlgFoldingScrollView _rankScrollView;

    /// <summary>
    /// Boards by slot: root cases store under their RankType value, sub-entries under the slots
    /// DlgRanksMainCell passes to AddSubUI.
    /// </summary>
    private Dictionary<int, DlgPanel> _subUIDict = new Dictionary<int, DlgPanel>();

    private List<UIDataRank> mXmlDataList = new List<UIDataRank>();

    /// <summary>
    /// Rows with type 1; a root cell's position in the scroll view is its index here.
    /// </summary>
    private List<UIDataRank> mXmlRoot = new List<UIDataRank>();

    /// <summary>
    /// Sub-entries grouped by fromIndex; OnCreateScrollCell looks them up by root position, so
    /// fromIndex is read as a root's position in mXmlRoot.
    /// </summary>
    private Dictionary<int, List<UIDataRank>> mXmlSub = new Dictionary<int, List<UIDataRank>>();

    private List<UIDataRank> mXmlNowUse = new List<UIDataRank>();

    /// <summary>
    /// Last root position handled by OnSelectScrollCell; -1 lets the first pick of any root
    /// through.
    /// </summary>
    private int mPreSelectedIndx = -1;

    public DlgRanksMain()
    {
    }

    public void AddSubUI(int index, DlgPanel panel)
    {
        this._subUIDict[index] = panel;
    }

    public override void OnClose()
    {
        base.OnClose();
        // Closing the main panel closes every stored board; null entries are skipped.
        Dictionary<int, DlgPanel>.Enumerator enumerator = this._subUIDict.GetEnumerator();
        while (enumerator.MoveNext())
        {
            DlgPanel item = enumerator.Current.Value;
            if (item != null)
            {
                item.Close();
            }
        }
    }

    /// <summary>
    /// Maps a sub-entry, given its root position and its position in that root's list, to the
    /// _subUIDict slot of its board. Entries 0–2 under root 0 share slot 0 because they share one
    /// fight-point board; entries 3, 4 and 5 map to 9, 10 and 11, root 1 entry 0 to 1 and its other
    /// entries to 12, matching RankType values. For example (0, 4) gives 10; any other pair falls
    /// to 0.
    /// </summary>
    public int GetIndex(int fromIndex, int index)
    {
        int slot = 0;
        if (fromIndex == 0 && index <= 2)
        {
            slot = 0;
        }
        else if (fromIndex == 0 && index == 3)
        {
            slot = 9;
        }
        else if (fromIndex == 0 && index == 4)
        {
            slot = 10;
        }
        else if (fromIndex == 0 && index == 5)
        {
            slot = 11;
        }
        else if (fromIndex == 1 && index == 0)
        {
            slot = 1;
        }
        else if (fromIndex == 1 && index != 0)
        {
            slot = 12;
        }
        return slot;
    }

    /// <summary>
    /// Hides, without closing, every stored board except the one under index; a key with no board
    /// hides them all.
    /// </summary>
    public void HideAllSubUI(int index)
    {
        Dictionary<int, DlgPanel>.Enumerator enumerator = this._subUIDict.GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.Key == index)
            {
                continue;
            }
            DlgPanel item = enumerator.Current.Value;
            if (item != null)
            {
                item.Hide();
            }
        }
    }

    /// <summary>
    /// Fills root cell index with its mXmlRoot row and, when mXmlSub has a list for that position,
    /// its sub-entries; roots without one get null, which DlgRanksMainCell treats as not foldable.
    /// </summary>
    public void OnCreateScrollCell(DlgGridCell item, int index)
    {
        if (item != null)
        {
            DlgRanksMainCell rankCell = item.GetComponent<DlgRanksMainCell>();
            if (rankCell != null)
            {
                if (this.mXmlSub.ContainsKey(index))
                {
                    rankCell.Init(index, this.mXmlRoot[index], this.mXmlSub[index]);
                }
                else
                {
                    rankCell.Init(index, this.mXmlRoot[index], null);
                }
            }
        }
    }

    public override void OnPostInit()
    {
        base.OnPostInit();
        // A row can be both a root and a sub-entry: type 1 adds it to mXmlRoot and fromIndex >= 0
        // adds it to mXmlSub.
        this.mXmlDataList = UIDataUtil.GetLstRank();
        int rootCount = 0;
        for (int i = 0; i < this.mXmlDataList.Count; i++)
        {
            if (this.mXmlDataList[i].type == 1)
            {
                this.mXmlRoot.Add(this.mXmlDataList[i]);
                rootCount++;
            }
            int fromIndex = this.mXmlDataList[i].fromIndex;
            if (fromIndex >= 0)
            {
                List<UIDataRank> subRanks = null;
                // Creates the list on a root's first sub-entry, then appends in table order, so
                // sub-entry positions follow GetLstRank order.
                if (this.mXmlSub.TryGetValue(fromIndex, out subRanks))
                {
                    subRanks.Add(this.mXmlDataList[i]);
                }
                else
                {
                    this.mXmlSub[fromIndex] = new List<UIDataRank>();
                    this.mXmlSub[fromIndex].Add(this.mXmlDataList[i]);
                }
            }
        }
        // Cell count is the number of roots found; cell creation and selection call back into this
        // panel.
        this._rankScrollView.Init(rootCount, new DlgGridViewBase.DelegateCellEvent(this.OnCreateScrollCell), new DlgGridViewBase.DelegateCellEvent(this.OnSelectScrollCell));
        this._rankScrollView.UpdateView(0);
    }

    public void OnSelectScrollCell(DlgGridCell item, int index)
    {
        // Re-picking the same root does nothing, so its expanded list and board are not rebuilt.
        if (this.mPreSelectedIndx == index)
        {
            return;
        }
        this.mPreSelectedIndx = index;
        // Rebuilds the picked root's sub list from the data given to it in OnCreateScrollCell.
        DlgRanksMainCell rankCell = item.GetComponentInChildren<DlgRanksMainCell>();
        if (rankCell != null)
        {
            rankCell.CreateCell(index);
        }
        // The root position is read as a RankType, so root order in the rank table must match the
        // enum: positions 0–8 have cases, while positions 9 and above only expand their sub list.
        switch ((DlgRanksMain.RankType)index)
        {
            // Fight power, player level and flower roots open no board here; they hide every board
            // but their own slot's, and their sub-entries open boards through
            // DlgRanksMainCell.OnSelectCell.
            case DlgRanksMain.RankType.FIGHT_POWER_RANK:
                {
                    this.HideAllSubUI(0);
                    break;
                }
            case DlgRanksMain.RankType.PLAYER_LEVEL_RANK:
                {
                    this.HideAllSubUI(1);
                    break;
                }
            // Each board case hides all other boards, stores the GetDialog result under this
            // index, and either opens and Inits a new board when there is none or Shows the
            // existing one and Inits it again with the same fixed value. The key given to
            // HideAllSubUI equals index, so the board being shown is spared.
            case DlgRanksMain.RankType.PLYAER_OFFLINE_ARENA_RANK:
                {
                    this.HideAllSubUI(2);
                    this._subUIDict[index] = UEGlobal.GetUIMan().GetDialog<DlgRankPlayerArena>();
                    DlgRankPlayerArena board = this._subUIDict[index] as DlgRankPlayerArena;
                    if (board == null)
                    {
                        this._subUIDict[index] = UEGlobal.GetUIMan().OpenDialog<DlgRankPlayerArena>(false);
                        DlgRankPlayerArena newBoard = this._subUIDict[index] as DlgRankPlayerArena;
                        if (newBoard != null)
                        {
                            newBoard.Init(8001);
                        }
                        break;
                    }
                    else
                    {
                        board.Show();
                        board.Init(8001);
                        break;
                    }
                }
            case DlgRanksMain.RankType.LEAGUE_RANK:
                {
                    this.HideAllSubUI(4);
                    this._subUIDict[index] = UEGlobal.GetUIMan().GetDialog<DlgRankLeague>();
                    DlgRankLeague board = this._subUIDict[index] as DlgRankLeague;
                    if (board == null)
                    {
                        this._subUIDict[index] = UEGlobal.GetUIMan().OpenDialog<DlgRankLeague>(false);
                        DlgRankLeague newBoard = this._subUIDict[index] as DlgRankLeague;
                        if (newBoard != null)
                        {
                            newBoard.Init(101);
                        }
                        break;
                    }
                    else
                    {
                        board.Show();
                        board.Init(101);
                        break;
                    }
                }
            case DlgRanksMain.RankType.ARENA3V3_RANK:
                {
                    this.HideAllSubUI(3);
                    this._subUIDict[index] = UEGlobal.GetUIMan().GetDialog<DlgRank3V3>();
                    DlgRank3V3 board = this._subUIDict[index] as DlgRank3V3;
                    if (board == null)
                    {
                        this._subUIDict[index] = UEGlobal.GetUIMan().OpenDialog<DlgRank3V3>(false);
                        DlgRank3V3 newBoard = this._subUIDict[index] as DlgRank3V3;
                        if (newBoard != null)
                        {
                            newBoard.Init(101);
                        }
                        break;
                    }
                    else
                    {
                        board.Show();
                        board.Init(101);
                        break;
                    }
                }
            case DlgRanksMain.RankType.BADMEN_RANK:
                {
                    this.HideAllSubUI(5);
                    this._subUIDict[index] = UEGlobal.GetUIMan().GetDialog<DlgRankBadmen>();
                    DlgRankBadmen board = this._subUIDict[index] as DlgRankBadmen;
                    if (board == null)
                    {
                        this._subUIDict[index] = UEGlobal.GetUIMan().OpenDialog<DlgRankBadmen>(false);
                        DlgRankBadmen newBoard = this._subUIDict[index] as DlgRankBadmen;
                        if (newBoard != null)
                        {
                            newBoard.Init(12);
                        }
                        break;
                    }
                    else
                    {
                        board.Show();
                        board.Init(12);
                        break;
                    }
                }
            case DlgRanksMain.RankType.FLOWER_RANK:
                {
                    this.HideAllSubUI(6);
                    break;
                }
            case DlgRanksMain.RankType.ACHIEVENT_RANK:
                {
                    this.HideAllSubUI(7);
                    this._subUIDict[index] = UEGlobal.GetUIMan().GetDialog<DlgRankAchievement>();
                    DlgRankAchievement board = this._subUIDict[index] as DlgRankAchievement;
                    if (board == null)
                    {
                        this._subUIDict[index] = UEGlobal.GetUIMan().OpenDialog<DlgRankAchievement>(false);
                        DlgRankAchievement newBoard = this._subUIDict[index] as DlgRankAchievement;
                        if (newBoard != null)
                        {
                            newBoard.Init(14);
                        }
                        break;
                    }
                    else
                    {
                        board.Show();
                        board.Init(14);
                        break;
                    }
                }
            case DlgRanksMain.RankType.PRETIGE_RANK:
                {
                    this.HideAllSubUI(8);
                    this._subUIDict[index] = UEGlobal.GetUIMan().GetDialog<DlgRankPretige>();
                    DlgRankPretige board = this._subUIDict[index] as DlgRankPretige;
                    if (board == null)
                    {
                        this._subUIDict[index] = UEGlobal.GetUIMan().OpenDialog<DlgRankPretige>(false);
                        DlgRankPretige newBoard = this._subUIDict[index] as DlgRankPretige;
                        if (newBoard != null)
                        {
                            newBoard.Init(15);
                        }
                        break;
                    }
                    else
                    {
                        board.Show();
                        board.Init(15);
                        break;
                    }
                }
        }
    }

    /// <summary>
    /// Asks the scroll view to select the root cell at position type; nothing happens without a
    /// scroll view.
    /// </summary>
    public void SelectRank(DlgRanksMain.RankType type)
    {
        if (this._rankScrollView != null)
        {
            this._rankScrollView.SelectCell((int)type, true);
        }
    }

    /// <summary>
    /// Values match the sub-entry positions under root 0 handled by DlgRanksMainCell.OnSelectCell:
    /// 0–2 share the fight-point board, 3 mount, 4 wing, 5 servant.
    /// </summary>
    public enum FightPowerType
    {
        POWER_ALL_RANK,
        EQUIPMENT_POWER_RANK,
        SKILL_POWER_RANK,
        MOUNT_POWER_RANK,
        WING_POWER_RANK,
        SERVANT_POWER_RANK,
        COUNT
    }

    public enum FlowerType
    {
        THIS_WEEK_RANK,
        LAST_WEEK_RANK,
        COUNT
    }

    public enum LevelType
    {
        LV_ALL_RANK,
        PRO1_LV_RANK,
        PRO2_LV_RANK,
        PRO3_LV_RANK,
        PRO4_LV_RANK,
        COUNT
    }

    /// <summary>
    /// Values double as root positions in the list and as _subUIDict keys; 9–12 equal the slots
    /// GetIndex gives the mount, wing, servant and occupation-level boards.
    /// </summary>
    public enum RankType
    {
        FIGHT_POWER_RANK,
        PLAYER_LEVEL_RANK,
        PLYAER_OFFLINE_ARENA_RANK,
        ARENA3V3_RANK,
        LEAGUE_RANK,
        BADMEN_RANK,
        FLOWER_RANK,
        ACHIEVENT_RANK,
        PRETIGE_RANK,
        MOUNT_POWER_RANK,
        WING_POWER_RANK,
        SERVANT_POWER_RANK,
        OCCUPATION_LV_RANK,
        COUNT
    }
}
