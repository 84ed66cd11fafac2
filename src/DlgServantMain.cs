/*
 * Shows the team summary for the summoned cards: the combined skill list, total fight power,
 * attack, defence and HP, average level and average star count. Each value is read straight from
 * the host servant on every refresh, and the separate summon slot dialog is refreshed at the same
 * time.
 */
using UnityEngine;
using System.Collections.Generic;

// 卡牌副本主界面 战斗卡牌，上阵卡牌
public class DlgServantMain : DlgPanel
{
    public DlgButton SkillBtn;         // 探究团队闪卡技能
    public DlgButton FightPropertyBtn;  // 上阵属性点击按钮
    public DlgScrollView ServantSkillMsgView;   // 上阵卡牌技能列表
    public UILabel FightValue;          // 战力值
    public DlgGridView StarView;        // 星
    public UILabel AverageLv;           // 平均等级值
    public UILabel Attack;              // 攻击值
    public UILabel Defence;             // 防御值
    public UILabel Hp;                  // 生命值

    /// <summary>
    /// Declared but never assigned; the panel fetches the host through GetHostServant instead.
    /// </summary>
    UEHostServant mHostServant;
    /// <summary>
    /// List backing the skill scroll view, rebuilt on each refresh.
    /// </summary>
    List<UEHostServant.SERVANT_SKILL> mServantSkills;   // 上阵卡牌具备的技能列表

    public DlgServantMain()
    {
    }

    /// <summary>
    /// Binds buttons and fills the view, then selects the first summoned card in the slot dialog if
    /// at least one is summoned.
    /// </summary>
    public override void OnPostInit()
    {
        base.OnPostInit();

        if (FightPropertyBtn != null)
        {
          FightPropertyBtn.SetOnClickCallback(FightPropertyBtnOnClick);
        }
        if (SkillBtn != null)
        {
            SkillBtn.SetOnClickCallback(SkillBtnOnClick);
        }
         // Runs before the selection below, so the slot dialog has already been refreshed by the
         // time its first card is selected.
         UpdateView();
        if (UEGlobal.GetHostServant() != null && UEGlobal.GetHostServant().GetCurSummonNum() > 0)
        {
            DlgServantSummonSlot summonSlot = GetDialog<DlgServantSummonSlot>();
            if(summonSlot!=null)
            {
                summonSlot.SelectFirstServant(); 
            }
        }
    }

    /// <summary>
    /// Does nothing without a host servant; otherwise every section is read again from it.
    /// </summary>
    public void UpdateView()
    {
        // 更新闪卡能力等级
        // 更新闪卡属性
        if (GetHostServant() != null)
        {
            // 技能滚动面板  
            mServantSkills = GetHostServant().BuildSummonedSkillList();
            if (mServantSkills != null)
            {
                // One cell per summoned skill; a null list gives an empty view with no cell
                // callback.
                ServantSkillMsgView.Init(mServantSkills.Count, OnCreateServantSkillCell);
            }
            else
            {
                ServantSkillMsgView.Init(0, null);
            }
            ServantSkillMsgView.UpdateView();

            // The summon slot dialog is a separate panel and is refreshed together with this one
            // when it is open.
            DlgServantSummonSlot ssv = GetDialog<DlgServantSummonSlot>();
            if (ssv != null)
            {
                ssv.UpdateView();
            }

            // 战斗力
            FightValue.text = GetHostServant().GetSummonedTotalFightPower().ToString();

            // 星数显示
            if (StarView != null)
            {
                // The grid shows as many stars as the average star count, with no cell callback.
                StarView.Init(GetHostServant().GetSummonedAverageStartNum(), null);
                StarView.UpdateView();
            }            

            // 平均等级
            if (AverageLv != null)
            {
            AverageLv.text = GetHostServant().GetSummonedAverageLevel().ToString();             
            }

            // 攻击
            if (Attack != null)
            {            
                Attack.text = GetHostServant().GetSummonedTotalAttack().ToString();
            }

            // 防御
            if (Defence != null)
            {                
                Defence.text = GetHostServant().GetSummonedTotalDefence().ToString();
            }

            // 生命
            if (Hp != null)
            {
                Hp.text = GetHostServant().GetSummonedTotalHP().ToString();
            }
        }
    }

    /// <summary>
    /// Opens the team property panel on its first tab.
    /// </summary>
    private void FightPropertyBtnOnClick()
    {
        DlgServantPropertyMain main = UEGlobal.GetUIMan().OpenDialog<DlgServantPropertyMain>();
        if (main != null)
        {
            main.ShowMain();
        }
    }

    // 点击技能查看按钮事件
    private void SkillBtnOnClick()
    {
        // 展开界面
        DlgServantPropertyMain main = UEGlobal.GetUIMan().OpenDialog<DlgServantPropertyMain>();
        if (main != null)
        {
        }
    }

    // 主题右侧技能栏单元创建
    private void OnCreateServantSkillCell(DlgGridCell cell, int index)
    {        
        // Index comes from the scroll view, which was initialised with mServantSkills.Count cells.
        UEHostServant.SERVANT_SKILL skill = mServantSkills[index];

        // 技能名文本
        UILabel skillName = cell.GetCellComponent<UILabel>(0);
        if (skillName != null)
        {
            skillName.text = UESkill.GetSkillName(skill.SkillID);
        }

        // 技能等级文本
        UILabel skillLv = cell.GetCellComponent<UILabel>(1);
        if (skillLv != null)
        {
            // A skill at level 0 is shown as not yet active instead of showing a level.
            if (skill.Level > 0)
            {
                skillLv.text = UIUtility.GetLevelText(skill.Level);
            }
            else
            {
                skillLv.text = UEGlobal.GetString("SERVANT_SKILL_UNACTIVED");
            }
        }
        
    }    

    /// <summary>
    /// Overridden empty, so the base back button handling does not run for this panel.
    /// </summary>
    protected override void BackButtonOnClick()
    {
        //  暂时屏蔽按钮事件
    }

    /// <summary>
    /// Fetches the host servant fresh on every call instead of keeping a cached reference.
    /// </summary>
    private UEHostServant GetHostServant()
    {
        return UEGlobal.GetHostServant();
    }

    /// <summary>
    /// Releases the skill list reference when the panel is destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        // 删除数据
        mServantSkills = null;
    }
}
