/*
 * Shows one card's details: its portrait, fight power and level, star-up stone progress,
 * experience progress, skills, a per-star attribute table and a description or 3D model. A card
 * arrives either by tid, looked up on the host servant, or as an item with an optional back
 * callback. Both routes store it in Item and then run the UpdateView(bool) refresh, which every
 * other part reads from. The previous and next buttons swap Item for a neighbouring card and
 * refresh again while keeping the current right tab. The skill list in mServantSkills is shared by
 * the skill view and the fight power row of the attribute table.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// 卡牌信息面板，包括简单和复杂两部分
public class DlgServantInfo : DlgPanel
{
    public DlgButton BackBtn;

    // 左右切换
    public DlgServantCell ServantCell;      // 闪卡头像
    public UILabel fightPowerLabel;         // 战斗力
    public UILabel LvLabel;                 // 等级
    public GameObject InBattleObj;          // 上阵中
    public GameObject InactivedObj;         // 未激活
    /// <summary>
    /// NGUI colour prefix put in front of the attribute value in the column for the card's current
    /// star.
    /// </summary>
    public string CurStarColor = "[FFC300]";// 当前星级到现实颜色

    // 升星
    public UISprite ServantStoneIcon;       // 升星石头图标
    public UILabel StoneCountLabel;         // 成长石数量文本
    public UISlider StoneProgressBar;       // 成长石数量条
    public DlgButton AddStoneBtn;           // 添加石头按钮
    public DlgButton StoneItemBtn;          // 石头按钮
    public DlgButton UpgradeBtn;            // 升星按钮
    public UILabel UpgradeBtnLabel;         // 升星按钮

    // 升级
    public UILabel ExpLabel;                // 经验文本
    public UISlider ExpProgressBar;         // 经验条
    public DlgButton AddExpBtn;             // 添加经验按钮

    public DlgSimpleTabView RightTabView;   // 右边子标签窗口
    public DlgContainer SimpleRoot;         // 简单面板根容器
    public DlgContainer ComplexRoot;        // 复杂面板，暂定
    public DlgContainer PropRoot;           // 属性面板，暂定

    // 简单面板
    public UILabel BaseHPLabel;             // 基础体力值
    public UILabel BaseAttackLabel;         // 基础攻击值
    public UILabel BaseDefenceLabel;        // 基础防御值
    public DlgScrollView SkillView;         // 技能滚动窗口
    public UILabel DescLabel;               // 卡牌描述文本

    // 复杂面板
    public DlgScrollView ComplexScrollView; // 数值滚动窗口
    public UILabel ComplexLvLabel;          // 复杂面板等级显示
    public DlgCheckBox NextLevelCheckBox;   // 是否显示下一等级
    public DlgButton PreBtn;                // 切换上一卡牌
    public DlgButton NextBtn;               // 切换下一卡牌
    public GameObject TopGradeObj;          // 满级显示物体
    public GameObject UnTopGradeObj;        // 非满级显示物体

    public Transform EffectNode;            // 特效节点
    public DlgGridView StarView;            // 当前星级显示gridView

    /// <summary>
    /// Set only through the item overload of UpdateView; it also decides whether BackBtn is shown
    /// at all.
    /// </summary>
    private DlgButton.ButtonDelegate mBackCallback; // BackBtn点击回调

    /// <summary>
    /// Row count of the complex table: fight power, attack, defence and HP, in that order.
    /// </summary>
    private const int COMPLEX_PROP_COUNT = 4;       // 属性显示数量
    /// <summary>
    /// Card being shown; each refresh and cell callback reads it, and the refresh does nothing
    /// while it or its BaseConf is null.
    /// </summary>
    public UEHostServant.ServantItem Item; // 具体卡牌对象
    /// <summary>
    /// Filled during the refresh before the complex table and skill view are built, because their
    /// cell callbacks index into it.
    /// </summary>
    private List<UEHostServant.SERVANT_SKILL> mServantSkills; // 技能数据
    /// <summary>
    /// Read by OnCreateComplexCell, so ShowComplex sets it before rebuilding the cells.
    /// </summary>
    private bool mIsComplexShowNextLevel;   // 是否显示下一等级属性

    public string EffectPath = "Effect&UI&Prefabs&UI_DianJin_Jin_BaoGuang";

    public DlgServantInfo()
    {
    }

    /// <summary>
    /// Binds button callbacks once; BackBtn is bound later in UpdateView because its callback comes
    /// from the caller.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        AddStoneBtn.SetOnClickCallback(AddStoneBtnOnClick);
        StoneItemBtn.SetOnClickCallback(StoneItemBtnOnClick);
        UpgradeBtn.SetOnClickCallback(UpgradeBtnOnClick);

        AddExpBtn.SetOnClickCallback(AddExpBtnOnClick);

        PreBtn.SetOnClickCallback(PreviousBtnOnClick);
        NextBtn.SetOnClickCallback(NextBtnOnClick);
        if (NextLevelCheckBox != null)
        {
            NextLevelCheckBox.SetOnCheckCallback(OnNextLevelCheck);
        }
	}
 
    // 设置界面内容
    public void UpdateView(UInt32 tid, bool resetRightTab = true)
    {
        // Without a host servant there is nothing to look up, and the current view is left
        // unchanged.
        if (UEGlobal.GetHostServant() == null)
        {
            return;
        }

        // resetRightTab is false when this is reached from the previous/next buttons, so the open
        // tab stays selected.
        Item = UEGlobal.GetHostServant().GetServantItem(tid);
        UpdateView(resetRightTab);
    }

    /// <summary>
    /// Entry point for callers that already hold the item; the last line resolves to
    /// UpdateView(bool) with resetRightTab true.
    /// </summary>
    public void UpdateView(UEHostServant.ServantItem item, bool showChangeOtherBtn = true, DlgButton.ButtonDelegate backCallback = null)
    {
        Item = item;

        if (BackBtn != null)
        {
            mBackCallback = backCallback;
            BackBtn.SetOnClickCallback(BackBtnOnClick);
        }
        if (NextBtn != null)
        {
            NextBtn.Show(showChangeOtherBtn);
        }
        if (PreBtn != null)
        {
            PreBtn.Show(showChangeOtherBtn);
        }

        UpdateView();
    }

    /// <summary>
    /// Closes this panel first and then calls the caller's callback, if one was given.
    /// </summary>
    private void BackBtnOnClick()
    {
        Close();
        if (mBackCallback != null)
        {
            mBackCallback();
        }
    }

    private void OnNextLevelCheck(bool isChecked)
    {
        ShowComplex(isChecked);
    }

    /// <summary>
    /// Rebuilds all four table rows for either the current level or the one after it.
    /// </summary>
    private void ShowComplex(bool isNextLevel)
    {
        mIsComplexShowNextLevel = isNextLevel;

        // 显示复杂面板
        ComplexScrollView.Init(COMPLEX_PROP_COUNT, OnCreateComplexCell);
        ComplexScrollView.UpdateView();

        if (ComplexLvLabel != null)
        {
            // Example: show level 7 with next level checked gives the text for level 8.
            ComplexLvLabel.text = UIUtility.GetLevelText(isNextLevel ? Item.GetShowLevel() + 1 : Item.GetShowLevel());
        }
    }

    /// <summary>
    /// Main refresh, run after Item is set and again after each previous/next switch.
    /// </summary>
    public void UpdateView(bool resetRightTab = true)
    {
        if (Item == null || Item.BaseConf == null)
        {
            return;
        }

        // 至少有一个关闭方式
        if (BackBtn != null)
        {
			// Hidden when no callback was given, leaving the panel's other ways of closing.
			BackBtn.Show(mBackCallback != null);
        }

        // 通用数据
        SetItemContent();

        // 升星区

        // 升星石数量
        int curStoneCount = Item.GetCurStoneCount();
        int upgradeCostStoneCount = Item.GetUpgradeCostStoneCount();
        bool stoneEnough = (curStoneCount >= upgradeCostStoneCount);

        StoneCountLabel.text = UIUtility.GetProgressText(curStoneCount, upgradeCostStoneCount);
        if (StoneProgressBar != null)
        {
            // Example: 30 stones of 50 needed fills the bar to 0.6.
            StoneProgressBar.value = (float)curStoneCount / upgradeCostStoneCount;
        }

        // 升星按钮
        AddStoneBtn.Show(!stoneEnough);

        // Five stars is the top grade: the upgrade button is disabled and the top-grade objects
        // are shown instead.
        if (Item.StarNum >= 5)
        {
            UpgradeBtn.SetEnable(false, true);
            UpgradeBtn.ShowSurroundEffect(false);
            if (TopGradeObj != null)
            {
                TopGradeObj.SetActive(true);
            }
            if (UnTopGradeObj != null)
            {
                UnTopGradeObj.SetActive(false);
            }
        }
        else
        {
            UpgradeBtn.SetEnable(true, true);
            // The surround effect signals that enough stones are held to star up now.
            UpgradeBtn.ShowSurroundEffect(Item.GetCurStoneCount() >= Item.GetUpgradeCostStoneCount());
            if (TopGradeObj != null)
            {
                TopGradeObj.SetActive(false);
            }
            if (UnTopGradeObj != null)
            {
                UnTopGradeObj.SetActive(true);
            }
        }
        
        // An inactive card shows the activate caption; both actions go through UpgradeBtnOnClick.
        UpgradeBtnLabel.text = UEGlobal.GetString(Item.Actived ? "SERVANT_INFO_BTN_UPGRADE" : "SERVANT_INFO_BTN_ACTIVE");

        // 升级区
        
        // 经验文本和条
        ExpLabel.text = UIUtility.GetProgressText(Item.Exp, Item.GetMaxLevelExp());
        // This replaces the plain experience number that SetItemContent wrote; a zero maximum
        // leaves the bar empty.
        if (Item.GetMaxLevelExp() != 0)
        {
            ExpProgressBar.value = (float)Item.Exp / Item.GetMaxLevelExp();
        }
        else
        {
            ExpProgressBar.value = 0;
        }

        // 右边选项卡
        if (RightTabView != null)
        {
            // true rebuilds the tabs and selects tab 0; false reselects the open tab so its
            // content follows the new card.
            if (resetRightTab)
            {
                RightTabView.Init(OnSelectRightTabCell);
                RightTabView.UpdateView(0);
            }
            else
            {
                RightTabView.ReselectCurCell(true);
            }
        }

        // 切换状态
        if (NextLevelCheckBox != null)
        {
            // Loaded before ShowComplex because the fight power row adds up each skill's fight
            // power.
            mServantSkills = UEGlobal.GetHostServant() != null ? UEGlobal.GetHostServant().GetServantSkillList(Item.GetID()) : null;
            ShowComplex(NextLevelCheckBox.IsChecked());
        }

        // 卡牌描述文本
        List<UIDataServantItem> lstItem = UIDataUtil.GetLstServantItem();
        // The last UI data row whose tid matches the card's config id provides the description.
        for (int i = 0; i < lstItem.Count; i++)
        {
            if (lstItem[i].tid == Item.BaseConf.id)
            {
                DescLabel.text = lstItem[i].desc;
            }
        }

        // 简单界面基础属性计算
        if (BaseHPLabel != null)
        {
            BaseHPLabel.text = Item.GetShowHP().ToString();
        }
        if (BaseAttackLabel != null)
        {
            BaseAttackLabel.text = Item.GetShowAttack().ToString();
        }
        if (BaseDefenceLabel != null)
        {
            BaseDefenceLabel.text = Item.GetShowDefence().ToString();
        }

        // 技能区
        if (SkillView != null && UEGlobal.GetHostServant() != null)
        {
            // The skill list is fetched again here, and a null list hides the skill view.
            mServantSkills = UEGlobal.GetHostServant().GetServantSkillList(Item.GetID());
            if (mServantSkills != null)
            {
                SkillView.Show();
                // Always four slots; OnCreateSkillCell gives slots past the skill count a null
                // skill.
                SkillView.Init(4, OnCreateSkillCell, OnSelectSkillCell);
                SkillView.UpdateView();
            }
            else
            {
                SkillView.Hide();
            }
        }
      
        if(Item!=null && AddExpBtn!=null)
        {
            // Greys out the add-experience button while the card is inactive, matching the check
            // in AddExpBtnOnClick.
            AddExpBtn.SetGray(!Item.Actived);
        }

        // 根据星级刷新星级显示
        if (StarView != null)
        {
            // Five star slots, each set up by OnCreateStarCell from the card's shown star count.
            StarView.Init(5, OnCreateStarCell);
            StarView.UpdateView();
        }
    }

    void OnCreateStarCell(DlgGridCell cell, int index)
    {
        if (cell != null)
        {
            // Slot 0 of the cell holds the star background, whose tweener marks the highlighted
            // star.
            Transform bg = cell.GetCellComponent<Transform>(0);

            UITweener ut = bg.GetComponent<UITweener>();
            if (bg != null && ut != null)
            {
                if (Item.Actived)
                {
                    // Active card with shown star count 2: slots 0 to 2 are visible and only slot
                    // 2 runs its tween.
                    bg.gameObject.SetActive(Item.GetShowStarNum() >= index);
                    ut.enabled = (Item.GetShowStarNum() == index);
                    ut.ForceResetToEnd();
                }
                else
                {
                    // Inactive card with shown star count 2: slots 0 and 1 are visible and both
                    // run their tweens.
                    bg.gameObject.SetActive(Item.GetShowStarNum() > index);
                    ut.enabled = (Item.GetShowStarNum() > index);
                    ut.ForceResetToEnd();
                }
            }
        }
    }

    // 技能滚动面板
    void OnCreateSkillCell(DlgGridCell cell, int index)
    {
        DlgServantSkillCell skillCell = cell as DlgServantSkillCell;
        if (skillCell != null)
        {
            // Slots past the end of the skill list are set up empty.
            if (index >= 0 && index < mServantSkills.Count)
            {
                skillCell.InitSkill(mServantSkills[index]);
            }
            else
            {
                skillCell.InitSkill(null);
            }
        }
    }

    /// <summary>
    /// Opens the skill detail dialog next to the clicked cell, only for slots holding a real skill.
    /// </summary>
    void OnSelectSkillCell(DlgGridCell cell, int index)
    {
        DlgServantSkillCell skillCell = cell as DlgServantSkillCell;
        if (skillCell != null && index >= 0 && index < mServantSkills.Count)
        {
            DlgServantSkillInfo skillInfo = UEGlobal.GetUIMan().OpenDialog<DlgServantSkillInfo>();
            if (skillInfo != null)
            {
                skillInfo.Init(mServantSkills[index]);
                skillInfo.AlignWith(skillCell);
            }
        }
    }

    /// <summary>
    /// Slot 0 of the cell is the row name and slots 1 to 5 are the values for stars 1 to 5.
    /// </summary>
    private void OnCreateComplexCell(DlgGridCell cell, int index)
    {
        UILabel propNameLabel = cell.GetCellComponent<UILabel>(0);
        // 5个等级
        UILabel[] lvLabelArray = new UILabel[5];
        for (int i = 0; i < lvLabelArray.Length; i++)
        {
            lvLabelArray[i] = cell.GetCellComponent<UILabel>(i + 1);
        }

        // Every column uses the same level, which is one higher when next level is checked.
        int curLevel = Item.GetShowLevel();
        if (mIsComplexShowNextLevel)
        {
            ++curLevel;
        }

        // 战斗力
        if (index == 0)
        {
            propNameLabel.text = UEGlobal.GetString("FIGHT_POWER");

            for (int i = 0; i < lvLabelArray.Length; i++)
            {
                int starNum = i + 1;

                // Skill fight power is computed per star column, so each column sums every skill
                // at that star.
                int skillFightPower = 0;
                for (int j = 0; mServantSkills != null && j < mServantSkills.Count; j++)
                {
                    skillFightPower += mServantSkills[j].GetFightPower(starNum);
                }

                // Attack, defence and HP come from the config base value and growth for this level
                // and star, then are combined with the skill total.
                int curAttack = UEServantUitl.GetServantItemProp(Item.BaseConf.init_attack, Item.BaseConf.attack_grow, curLevel, starNum);
                int curDefence = UEServantUitl.GetServantItemProp(Item.BaseConf.init_defense, Item.BaseConf.defense_grow, curLevel, starNum);
                int curHP = UEServantUitl.GetServantItemProp(Item.BaseConf.init_hp, Item.BaseConf.hp_grow, curLevel, starNum);
                lvLabelArray[i].text = UEServantUitl.GetServantItemFightPower(skillFightPower, curAttack, curDefence, curHP).ToString();
            }
        }
        else if (index == 1)
        {
            propNameLabel.text = UEGlobal.GetString("ATTACK");
            for (int i = 0; i < lvLabelArray.Length; i++)
            {
                int starNum = i + 1;
                lvLabelArray[i].text = UEServantUitl.GetServantItemProp(Item.BaseConf.init_attack, Item.BaseConf.attack_grow, curLevel, starNum).ToString();
            }
        }
        else if (index == 2)
        {
            propNameLabel.text = UEGlobal.GetString("DEFENCE");
            for (int i = 0; i < lvLabelArray.Length; i++)
            {
                int starNum = i + 1;
                lvLabelArray[i].text = UEServantUitl.GetServantItemProp(Item.BaseConf.init_defense, Item.BaseConf.defense_grow, curLevel, starNum).ToString();
            }
        }
        else if (index == 3)
        {
            propNameLabel.text = UEGlobal.GetString("HP");
            for (int i = 0; i < lvLabelArray.Length; i++)
            {
                int starNum = i + 1;
                lvLabelArray[i].text = UEServantUitl.GetServantItemProp(Item.BaseConf.init_hp, Item.BaseConf.hp_grow, curLevel, starNum).ToString();
            }
        }

        // 改变当前星级颜色
        int curStarIndex = Item.GetShowStarNum() - 1;
        // Example: shown star count 3 colours column index 2; a count of 0, or more than 5,
        // colours nothing.
        if (curStarIndex >= 0 && curStarIndex < lvLabelArray.Length)
        {
            lvLabelArray[curStarIndex].text = CurStarColor + lvLabelArray[curStarIndex].text;
        }
    }

    // 右边选项卡
    void OnSelectRightTabCell(DlgGridCell cell, int index)
    {
        // Tab switching needs all three containers, otherwise the tab does nothing.
        if (SimpleRoot == null || ComplexRoot == null || PropRoot == null)
        {
            return;
        }

        // Tab 0 shows PropRoot, tab 1 shows ComplexRoot and tab 2 shows SimpleRoot with the card
        // model.
        if (index == 0)
        {
            // 基础属性
            SimpleRoot.Show(false);
            ComplexRoot.Show(false);
            PropRoot.Show(true);
        }
        else if (index == 1)
        {
            // 详细属性
            SimpleRoot.Show(false);
            ComplexRoot.Show(true);
            PropRoot.Show(false);
        }
        else if (index == 2)
        {
            // 卡牌简介
            SimpleRoot.Show(true);
            ComplexRoot.Show(false);
            PropRoot.Show(false);

            // The model is drawn by a separate DlgDemoNPC dialog; without it the tab only switches
            // containers.
            DlgDemoNPC npc = GetDialog<DlgDemoNPC>();
            if (npc != null)
            {                
                List<UIDataServantItem> lstItem = UIDataUtil.GetLstServantItem();
                for (int i = 0; i < lstItem.Count; i++)
                {
                    if (lstItem[i].tid == Item.BaseConf.id)
                    {
                        // The vertical offset comes from the first UI data row whose tid matches
                        // the card's config id.
                        npc.SetOffset(new Vector3(0, lstItem[i].yOffset, 0));
                        break;
                    }
                }
                // The model is loaded and scaled only when this UI model slot is allowed to load.
                if (UEGlobal.CanLoadUIModel(UEConfig.UIModelID.NPC_SERVANT_INFO))
                {                
                    npc.LoadDemoNpc(Item.BaseConf.model_path);
                    npc.SetScale(Item.BaseConf.model_scale);
                }
            }
        }
    }

    /// <summary>
    /// Header fields shared with the rest of the panel; called first in each refresh.
    /// </summary>
    private void SetItemContent()
    {
        if (Item == null || Item.BaseConf == null)
        {
            return;
        }

        // 卡牌头像显示
        if (ServantCell != null)
        {
            ServantCell.Init(Item, false);
        }
        if (ExpLabel != null)
        {
            ExpLabel.text = Item.Exp.ToString();
        }
        // 等级显示
        if (LvLabel != null)
        {
            // Uses Item.Level, whereas the complex table and its level label use GetShowLevel.
            LvLabel.text = UIUtility.GetLevelText(Item.Level);
        }
        if (fightPowerLabel != null)
        {
            fightPowerLabel.text = Item.GetShowFightPower().ToString();
        }

        if(InBattleObj!=null)
        {
            InBattleObj.SetActive(Item.IsSummoned());
        }
        if (InactivedObj != null)
        {
            InactivedObj.SetActive(!Item.Actived);
        }
    }

    /// <summary>
    /// Opens the same stone item hover as StoneItemBtnOnClick; the button is shown only while
    /// stones are short.
    /// </summary>
    void AddStoneBtnOnClick()
    {
        if (Item != null && Item.BaseConf != null)
        {            
            UIUtility.ShowIvtrItemHover(Item.BaseConf.stone_id, DlgEquipHover.From.Other);
        }
    }

    // 显示石头信息
    void StoneItemBtnOnClick()
    {
        if (Item != null && Item.BaseConf != null)
        {
            UIUtility.ShowIvtrItemHover(Item.BaseConf.stone_id, DlgEquipHover.From.Other);
        }
    }

    // 升级按钮事件
    void UpgradeBtnOnClick()
    {
        // A single stone check covers both activation and starring up, and the error text differs
        // by activation state.
        if (Item != null && Item.BaseConf != null)
        {
            if (Item.GetCurStoneCount() >= Item.GetUpgradeCostStoneCount())
            {
                // Sends the upgrade command by config id and plays the effect at once, without
                // waiting for a reply.
                UEC2SCmd.CmdServantUpgrade(Item.BaseConf.id);
                PlayEffect();               
            }
            else
            {
                if (Item.Actived)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("SERVANT_UPGRADE_ERROR"), DlgTipMan.MessageType.ERROR);
                }
                else
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("SERVANT_ACTIVE_ERRORE"), DlgTipMan.MessageType.ERROR);
                }    
            }
        }
    }

    // 添加经验按钮出发事件
    void AddExpBtnOnClick()
    {
        // Experience stones can be used only on an active card; otherwise a notice is shown.
        if(Item!=null && Item.Actived)
        {
            UEGlobal.GetUIMan().OpenDialog<DlgServantExpStone>();
        }   
        else
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("SERVANT_CANNOT_ADD_EXP"), DlgTipMan.MessageType.ERROR);
        }     
    }

    // 切换上一个卡牌
    void PreviousBtnOnClick()
    {
        // A false result means there is no previous card to move to.
        if (!ChooseNearServant(false))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("SERVANT_NO_PREVIOUS"), DlgTipMan.MessageType.ERROR);
        }
    }

    // 切换下一张卡牌
    void NextBtnOnClick()
    {
        if (!ChooseNearServant(true))
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("SERVANT_NO_NEXT"), DlgTipMan.MessageType.ERROR);
        }
    }

    // 切换闪卡数据
    bool ChooseNearServant(bool isNext)
    {
        // Returns true only after switching to a neighbouring card; both button handlers show a
        // notice on false.
        UEHostServant hostServant = UEGlobal.GetHostServant();
        if (hostServant != null && Item != null && Item.BaseConf != null)
        {
            // The host picks the card before or after this config id.
            UEHostServant.ServantItem nearItem = hostServant.GetNearServant(Item.BaseConf.id, isNext);
            if (nearItem != null)
            {
                // Reloads by config id with resetRightTab false, so the selected right tab and its
                // content carry over to the new card.
                UpdateView(nearItem.BaseConf.id, false);

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 播放升星时界面上的特效
    /// </summary>
    public void PlayEffect()
    {
        // Spawns the star-up effect prefab under EffectNode.
        UEGlobal.AddUIEffect(EffectPath, EffectNode);
    }

    /// <summary>
    /// Re-checks the red point on the add-experience button every tick, so it follows changes made
    /// while the panel is open.
    /// </summary>
    protected override void Tick()
    {
        base.Tick();

        if (Item != null && AddExpBtn!=null)
        {
            AddExpBtn.ShowRedPoint(Item.CanShowUpgradeRedPoint(),DlgButton.RedPointType.Red);
        }
    }

    /// <summary>
    /// Drops the skill list reference when the panel is destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        // 删除数据
        mServantSkills = null;
    }
}
