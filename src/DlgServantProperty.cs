/*
 * Shows the team's combined stats and one cell for each of five summon positions, filled once when
 * the panel initialises. Positions below the host's unlocked count show the summoned card there,
 * and the rest show as locked.
 */
using UnityEngine;

public class DlgServantProperty : DlgPanel
{
    public UILabel FightValue;          // 战斗力
    public DlgGridView StarView;        // 星等数
    public UILabel AverageLv;           // 平均等级
    public UILabel Attack;              // 攻击值
    public UILabel Defence;             // 防御力
    public UILabel Hp;                  // 健康值
    public DlgGridView EachPorpView;    // 卡牌自身属性

    public DlgServantProperty()
    {
    }

    /// <summary>
    /// All values are read once during init; nothing here refreshes them later.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        // 更新卡牌上阵属性
        if (UEGlobal.GetHostServant() != null)
        {
            //战斗力文本
            FightValue.text = UEGlobal.GetHostServant().GetSummonedTotalFightPower().ToString();
                      
            // 星级滚动面板
            if (StarView != null)
            {
                // Shows as many stars as the team's average star count.
                StarView.Init(UEGlobal.GetHostServant().GetSummonedAverageStartNum(), null);
                StarView.UpdateView();
            }

            // 平均等级文本
            AverageLv.text = UEGlobal.GetHostServant().GetSummonedAverageLevel().ToString();

            // 攻击值
            Attack.text = UEGlobal.GetHostServant().GetSummonedTotalAttack().ToString();

            // 防御
            Defence.text = UEGlobal.GetHostServant().GetSummonedTotalDefence().ToString();

            // HP
            Hp.text = UEGlobal.GetHostServant().GetSummonedTotalHP().ToString();

            // 生成5个上阵数量
            EachPorpView.Init(5, OnCreateCell);
            // Five cells are always created; OnCreateCell decides which ones are locked.
            EachPorpView.UpdateView();            
        }
    }

    /// <summary>
    /// Fills one summon position cell from the host servant.
    /// </summary>
    private void OnCreateCell(DlgGridCell cell, int index)
    {
        DlgServantPropertyCell item = cell as DlgServantPropertyCell;
        if (item != null && UEGlobal.GetHostServant() != null)
        {
            // Example: with 3 unlocked positions, indices 0 to 2 show their summoned cards and 3
            // and 4 are locked.
            if (index < UEGlobal.GetHostServant().SummonLocationNum)
            {                
                UEHostServant.ServantItem servant = UEGlobal.GetHostServant().GetSummonServant(index);
                item.Init(servant, false);
            }
            else
            {
                // A null item with isLocked true draws a locked, empty slot.
                item.Init(null, true);
            }
        }
    }
}
