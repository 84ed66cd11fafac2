/*
 * Builds the 3v3 result screen from a UEGSS2CArenaResult. It finds the host player's faction,
 * shows the win or loss roots and flags, and splits players into own side and enemy side while
 * summing each side's damage. Each side is sorted by damage, highest first, and fed to a grid
 * whose cells get the row index, that side's total and whether that side won. Init must run before
 * the grids create cells, because the callbacks read the lists it fills.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 3v3竞技场结算界面
/// </summary>
public class DlgArena3V3Result : DlgPanel 
{
    //胜利根节点
    public GameObject WinRoot;
    //失败根节点
    public GameObject LostRoot;

    //队伍伤害榜
    public DlgGridView MemberView;
    //敌方伤害榜
    public DlgGridView EnemyView;

    //队伍胜利标志
    public GameObject MemberWinFlag;
    //队伍失败标志
    public GameObject MemberLostFlag;
    //敌方胜利标志
    public GameObject EnemyWinFlag;
    //敌方失败标志
    public GameObject EnemyLostFlag;


    //队员数据
    List<UEGSS2CArenaResult.battle_info> mMemberInfos = new List<UEGSS2CArenaResult.battle_info>();
    //敌方数据
    List<UEGSS2CArenaResult.battle_info> mEnemyInfos = new List<UEGSS2CArenaResult.battle_info>();
    //队伍总伤害
    Int64 mMemberTotalDamage;
    //敌方总伤害
    Int64 mEnemyTotalDamage;
    //我方是否胜利
    bool selfWin;

    //初始化
    public void Init(UEGSS2CArenaResult result)
    {
        // If the host player isn't in the list, selfFaction stays 0, so faction 0 is treated as
        // the player's own side.
        byte selfFaction = 0;
        for (int i = 0; i < result.info.Length; i++)
        {
            if (result.info[i].roleId == UEGlobal.GetHostPlayerID())
            {
                selfFaction = result.info[i].battle_faction;
                break;
            }
        }
        // This one comparison drives every root and flag below, with the enemy flags set to the
        // opposite value.
        selfWin = (selfFaction == (byte)result.win_faction);

        if (WinRoot != null)
        {
            WinRoot.SetActive(selfFaction == (byte)result.win_faction);
        }
        if (LostRoot != null)
        {
            LostRoot.SetActive(!(selfFaction == (byte)result.win_faction));
        }

        if (MemberWinFlag != null)
        {
            MemberWinFlag.SetActive(selfFaction == (byte)result.win_faction);
        }
        if (MemberLostFlag != null)
        {
            MemberLostFlag.SetActive(!(selfFaction == (byte)result.win_faction));
        }
        if (EnemyWinFlag != null)
        {
            EnemyWinFlag.SetActive(!(selfFaction == (byte)result.win_faction));
        }
        if (EnemyLostFlag != null)
        {
            EnemyLostFlag.SetActive(selfFaction == (byte)result.win_faction);
        }

        mMemberInfos.Clear();
        mEnemyInfos.Clear();
        mMemberTotalDamage = 0;
        mEnemyTotalDamage = 0;
        // Any entry outside the host's faction counts as enemy. Own damages 300 and 500 give a
        // team total of 800.
        for (int i = 0; i < result.info.Length; i++)
        {
            if (selfFaction == result.info[i].battle_faction)
            {
                mMemberInfos.Add(result.info[i]);
                mMemberTotalDamage += result.info[i].damage;
            }
            else
            {
                mEnemyInfos.Add(result.info[i]);
                mEnemyTotalDamage += result.info[i].damage;
            }
        }

        // List.Sort is not stable, so players with equal damage may come out in either order.
        mMemberInfos.Sort(DamageCompare);
        mEnemyInfos.Sort(DamageCompare);

        if (MemberView != null)
        {
            MemberView.Init(mMemberInfos.Count, MemberCellCreate);
            MemberView.UpdateView();
        }
        if (EnemyView != null)
        {
            EnemyView.Init(mEnemyInfos.Count, EnemyCellCreate);
            EnemyView.UpdateView();
        }
    }

    //伤害比较，降序
    int DamageCompare(UEGSS2CArenaResult.battle_info info1, UEGSS2CArenaResult.battle_info info2)
    {
        // Returning -1 when the first damage is larger puts it first, so 500 sorts ahead of 300.
        if (info1.damage > info2.damage)
        {
            return -1;
        }
        else if (info1.damage < info2.damage)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    //队员cell创建
    void MemberCellCreate(DlgGridCell cell, int index)
    {
        DlgArena3V3ResultCell resultCell = cell.GetComponent<DlgArena3V3ResultCell>();
        if (resultCell != null)
        {
            // Each cell gets its rank position, its side's total damage and its side's win state,
            // read from lists filled in Init.
            resultCell.Init(mMemberInfos[index], index, mMemberTotalDamage, selfWin);
        }
    }

    //敌方cell创建
    void EnemyCellCreate(DlgGridCell cell, int index)
    {
        DlgArena3V3ResultCell resultCell = cell.GetComponent<DlgArena3V3ResultCell>();
        if (resultCell != null)
        {
            // Enemy cells get the inverted win flag, so the enemy side shows the opposite result.
            resultCell.Init(mEnemyInfos[index], index, mEnemyTotalDamage, !selfWin);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // The lists are dropped after base cleanup, so Init and the cell callbacks must not run
        // after destroy.
        mMemberInfos = null;
        mEnemyInfos = null;
    }
}
