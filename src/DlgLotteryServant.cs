/*
 * Shows lottery-won servants one at a time, taken from the lottery's WaitShowServant queue.
 * UpdateView removes the front entry, loads its model into the demo NPC dialog, and fills the
 * name, current and level-100 stats, skills, stars and description; when the queue is empty it
 * closes the dialog. OnShow flies the model in from the grid slot of the drawn card. Close clears
 * the queue and flies the model back, and TweenClose performs the actual close once the scale
 * tween ends. The end button, the servant button and a click outside all advance to the next
 * servant.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgLotteryServant : DlgPanel
{
    public DlgButton EndBtn;
    public UILabel NameLabel;
    public UILabel PowerLabel;
    public UILabel PowerLvLabel;
    public UILabel MaxPowerLabel;
    public UILabel MaxPowerLvLabel;
    public UILabel HpLabel;
    public UILabel HpLvLabel;
    public UILabel MaxHpLabel;
    public UILabel MaxHPLvLabel;
    public UILabel AttackLabel;
    public UILabel AttackLvLabel;
    public UILabel MaxAttackLabel;
    public UILabel MaxAttackLvLabel;
    public UILabel DefenseLable;
    public UILabel DefenseLvLabel;
    public UILabel MaxDefenseLabel;
    public UILabel MaxDefenseLvLabel;
    public DlgServantSkillCell[] SkillCells;
    public UISprite[] Stars;
    public UILabel DescLabel;
    public TweenPosition ModelTweenPostion;
    public TweenScale ModelTweenScale;
    public GameObject ModelRoot;

    /// <summary>
    /// ModelPos is the on-screen target of the fly-in, and ModelBeginPos is the top-left card slot.
    /// SpaceX and SpaceY are the distances between card columns and rows. ModelSinglePos is the
    /// start point for a single-result draw.
    /// </summary>
    public Vector3 ModelPos = new Vector3(1024, 831, 0);
    public Vector3 ModelBeginPos = new Vector3(780, 1100, 0);
    public int SpaceX = 124;
    public int SpaceY = 124;
    public Vector3 ModelSinglePos = new Vector3(1025, 1020, 0);
    public DlgButton ServantBtn;

    UEHostServant.ServantItem mServant;
    UEGSS2CLuckyDrawResult.Item mItem;
    /// <summary>
    /// Reward count from the queue entry; a value of 0 or less blanks the description.
    /// </summary>
    private int mCount;
    public override void OnInit()
    {
        base.OnInit();

        if (EndBtn != null)
        {
            EndBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(OnBtnClick));
        }
        if(ServantBtn!=null)
        {
            ServantBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(OnServantClick));
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        // The root is reset to unit scale before the scale tween starts from 10 and moves toward
        // the servant's model_scale.
        if(ModelRoot!=null && ModelTweenScale!= null)
        {
            ModelRoot.transform.localScale = new Vector3(1, 1, 1);
        }
        // UpdateView runs first so that mServant and mItem come from the queue before the tweens
        // read them.
        UpdateView();
        if (ModelTweenPostion != null && mServant != null)
        {
            ModelTweenPostion.from = GetTweenPosVec();
            ModelTweenPostion.to = ModelPos;
            ModelTweenPostion.ResetToBeginning();
            ModelTweenPostion.PlayForward();
        }

        if (ModelTweenScale != null && mServant!=null)
        {
            ModelTweenScale.from = new Vector3(10, 10, 10);
            ModelTweenScale.to = new Vector3(mServant.BaseConf.model_scale, mServant.BaseConf.model_scale, mServant.BaseConf.model_scale);
            ModelTweenScale.ResetToBeginning();
			ModelTweenScale.PlayForward();
        }
    }

    /// <summary>
    /// Maps the drawn card's index to a slot in a grid five columns wide. For example, index 7 with
    /// the default fields gives x = 780 + (7 % 5) * 124 = 1028 and y = 1100 - (7 / 5) * 124 = 976.
    /// A single-result draw, or an item that GetItemIndex cannot find (-1), uses ModelSinglePos.
    /// </summary>
    Vector3 GetTweenPosVec()
    {
        int index = UEGlobal.GetLottery().GetItemIndex(mItem);
        if (UEGlobal.GetLottery().ResultItems.Length > 1&& index!=-1)
        {
            Vector3 temp = ModelBeginPos;
            temp.x += (index % (5)) * SpaceX;
            temp.y -= (index / 5) * SpaceY;
            return temp;
        }
        return ModelSinglePos;
    }

    void UpdateView()
    {
        // Each call consumes exactly one queued servant, so repeated clicks step through a
        // multi-servant draw in order.
        if(UEGlobal.GetLottery().WaitShowServant.Count>0)
        {
            mServant = UEGlobal.GetLottery().WaitShowServant[0].Servant;
            mCount = UEGlobal.GetLottery().WaitShowServant[0].Count;
            mItem = UEGlobal.GetLottery().WaitShowServant[0].Item;
            UEGlobal.GetLottery().WaitShowServant.RemoveAt(0);
            DlgDemoNPC npc = UEGlobal.GetUIMan().GetDialog<DlgDemoNPC>();
            // The model is loaded only when the demo dialog exists and the UI model config allows
            // it; the stat panel is filled either way.
            if (npc != null && UEGlobal.CanLoadUIModel(UEConfig.UIModelID.NPC_SERVANT_LOTTERY)) 
            {
                npc.LoadDemoNpc(mServant.BaseConf.model_path);
                npc.SetScale(mServant.BaseConf.model_scale);
                npc.SetDefaultAction(UENPCDef.NPC_ACTION.ACT_FIGHT_STAND);
            }
            UpdataPrfo();
        }
        else
        {
            Close();
        }
    }

    void UpdataPrfo()
    {
        if (mServant == null)
            return;
        if (NameLabel != null)
        {
            NameLabel.text = mServant.GetName();
        }

        if (PowerLabel != null)
        {
            PowerLabel.text = mServant.GetShowFightPower().ToString();
        }

        if (PowerLvLabel != null)
        {
            PowerLvLabel.text = GetCurLevelStr();
        }

        if (MaxPowerLabel != null)
        {
            MaxPowerLabel.text = GetMaxPower().ToString();
        }

        if (MaxPowerLvLabel != null)
        {
            MaxPowerLvLabel.text = GetMaxLevelStr();
        }

        if (HpLabel != null)
        {
            HpLabel.text = mServant.GetShowHP().ToString();
        }

        if (HpLvLabel != null)
        {
            HpLvLabel.text = GetCurLevelStr();
        }

        if (MaxHpLabel != null)
        {
            MaxHpLabel.text = GetMaxHp().ToString();
        }

        if (MaxHPLvLabel != null)
        {
            MaxHPLvLabel.text = GetMaxLevelStr();
        }

        if (AttackLabel != null)
        {
            AttackLabel.text = mServant.GetShowAttack().ToString();
        }

        if (AttackLvLabel != null)
        {
            AttackLvLabel.text = GetCurLevelStr();
        }

        if (MaxAttackLabel != null)
        {
            MaxAttackLabel.text = GetMaxAttack().ToString();
        }

        if (MaxAttackLvLabel != null)
        {
            MaxAttackLvLabel.text = GetMaxLevelStr();
        }

        if (DefenseLable != null)
        {
            DefenseLable.text = mServant.GetShowDefence().ToString();
        }

        if (DefenseLvLabel != null)
        {
            DefenseLvLabel.text = GetCurLevelStr();
        }

        if (MaxDefenseLabel != null)
        {
            MaxDefenseLabel.text = GetMaxDefense().ToString();
        }

        if (MaxDefenseLvLabel != null)
        {
            MaxDefenseLvLabel.text = GetMaxLevelStr();
        }

        // Skill cells beyond the host's skill list for this servant are hidden; with no list at
        // all, every cell is hidden.
        if(SkillCells!=null && UEGlobal.GetHostServant()!=null)
        {
            List<UEHostServant.SERVANT_SKILL> skills = UEGlobal.GetHostServant().GetServantSkillList(mServant.GetID());
            for(int i = 0; i < SkillCells.Length;i++)
            {
                if (SkillCells[i] == null)
                    continue;
                if (skills != null && i < skills.Count)
                {
                    SkillCells[i].Show(true);
                    SkillCells[i].InitSkill(skills[i]);

                }
                else
                {
                    SkillCells[i].Show(false);
                }
            }
        }

        // All stars are hidden first, then init_star chooses which indices to light: 1 lights 0, 2
        // lights 5 and 6, 3 lights 0 to 2, 4 lights 5 to 8, and 5 lights 0 to 5. Any other value
        // leaves every star hidden.
        if(Stars!=null)
        {
            for(int i= 0; i < Stars.Length;i++)
            {
                if(Stars[i]!=null)
                {
                    Stars[i].gameObject.SetActive(false);
                }
            }
            switch(mServant.BaseConf.init_star)
            {
                case 1:
                    ShowStars(0);
                    break;
                case 2:
                    ShowStars(5);ShowStars(6);
                    break;
                case 3:
                    ShowStars(0);ShowStars(1);ShowStars(2);
                    break;
                case 4:
                    ShowStars(5);ShowStars(6);ShowStars(7);ShowStars(8);
                    break;
                case 5:
                    ShowStars(0);ShowStars(1);ShowStars(2);ShowStars(3);ShowStars(4);ShowStars(5);
                    break;
            }
        }

        if(DescLabel!=null)
        {
            if(mCount>0)
                DescLabel.text = string.Format(UEGlobal.GetString("LOTTERY_SERVANT_DESC"),mServant.GetName(), mCount.ToString());
            else
                DescLabel.text = string.Empty;
        }
    }

    /// <summary>
    /// Indices past the end of the array, and null entries, are ignored.
    /// </summary>
    void ShowStars(int index)
    {
        if(index<Stars.Length && Stars[index]!=null)
        {
            Stars[index].gameObject.SetActive(true);
        }
    }

    void OnBtnClick()
    {
        UpdateView();
    }

    void OnServantClick()
    {
        UpdateView();
    }

    /// <summary>
    /// Takes the result dialog out of servant mode, undoing what DlgLotteryResultCell.ShowServant
    /// turned on.
    /// </summary>
    public override void OnHide()
    {
        base.OnHide();
        DlgLotteryResult lotteryResult = UEGlobal.GetUIMan().GetDialog<DlgLotteryResult>();
        if (lotteryResult != null && lotteryResult.IsShow())
        {
            lotteryResult.ShowServant(false);
        }
    }

    string GetCurLevelStr()
    {
        return "Lv."+ mServant.GetShowLevel().ToString();
    }

    string GetMaxLevelStr()
    {
        return "Lv." + GetMaxLevel().ToString();
    }

    /// <summary>
    /// Level cap used for every max stat and for deciding which skills count as unlocked.
    /// </summary>
    int GetMaxLevel() 
    {
        return 100; 
    }
    /// <summary>
    /// Stat at the level cap, computed from the servant's base config values: initial value, growth
    /// and initial star.
    /// </summary>
    int GetMaxAttack() {
        return UEServantUitl.GetServantItemProp(mServant.BaseConf.init_attack, mServant.BaseConf.attack_grow, GetMaxLevel(), mServant.BaseConf.init_star);
    }

    int GetMaxDefense() {
        return UEServantUitl.GetServantItemProp(mServant.BaseConf.init_defense, mServant.BaseConf.defense_grow, GetMaxLevel(), mServant.BaseConf.init_star);
    }

    int GetMaxHp() {
        return UEServantUitl.GetServantItemProp(mServant.BaseConf.init_hp, mServant.BaseConf.hp_grow, GetMaxLevel(), mServant.BaseConf.init_star);
    }

    /// <summary>
    /// Adds fight value from the servant's initial skills that unlock by the level cap and whose
    /// essence has fight_value_type 2. Each such skill contributes its expression value, truncated
    /// to int, times the skill's init_point. Skills with id 0 are skipped.
    /// </summary>
    int GetSkillPower() {
        int value = 0;

        List<SERVANT_CONFIG.SERVANT_SKILL> skills = mServant.GetInitServantSkills();
        for (int i = 0; i < skills.Count; i++)
        {
            if (skills[i].skill_id == 0)
            {
                continue;
            }

            if(skills[i].active_req_level<= GetMaxLevel())
            {
                SkillExpTypes.SKILL_ESSENCE skillConf = UESkill.GetEssence((int)skills[i].skill_id);
                if (skillConf!=null && skillConf.fight_value_type == 2)
                {
                    value += (int)SkillExpressionMan.Instance.GetNumByID(skillConf.exp_fight_value,null)*skills[i].init_point;
                }
            }

        }
        return value;
    }
    // 最大战力
    int GetMaxPower() {
        int value = 0;
        // The weighted sum is truncated once: attack 100, defense 50 and hp 1000 give 500 + 750 +
        // 300 = 1550, and skill power is added after that.
        int props = (int)(GetMaxAttack() * 5f + GetMaxDefense() * 15f + GetMaxHp() * 0.3f);
        int skills = GetSkillPower();
        value = props + skills;

        return value;
    }

    protected override void OnClickOuterArea() 
    {
        UpdateView();
    }

    /// <summary>
    /// Clears any servants still queued, so closing skips them. When a servant is shown and a scale
    /// tween exists, the real close waits for TweenClose; when no servant is shown, the dialog
    /// closes at once.
    /// </summary>
    public override void Close()
    {
        UELottery lottery = UEGlobal.GetLottery();
        if (lottery != null)
        {
            lottery.WaitShowServant.Clear();
        }
        if (ModelTweenPostion != null && mServant != null)
        {
            ModelTweenPostion.to = GetTweenPosVec();
            ModelTweenPostion.from = ModelPos;
            ModelTweenPostion.ResetToBeginning();
            ModelTweenPostion.PlayForward();
        }

        if (ModelTweenScale != null && mServant!=null)
        {
            ModelTweenScale.to = new Vector3(10, 10, 10);
            ModelTweenScale.from = new Vector3(mServant.BaseConf.model_scale, mServant.BaseConf.model_scale, mServant.BaseConf.model_scale);
            // Added as one-shot so the callback fires once per close and does not pile up on the
            // tween.
            EventDelegate.Add(ModelTweenScale.onFinished, this.TweenClose, true);
            ModelTweenScale.ResetToBeginning();
            ModelTweenScale.PlayForward();
        }

        if (mServant == null)
        {
            base.Close();
            return;
        }
    }
    /// <summary>
    /// Runs after the fly-back scale tween ends; it closes the panel and releases the demo model.
    /// </summary>
    void TweenClose() 
    {
        base.Close();
        DlgDemoNPC npc = UEGlobal.GetUIMan().GetDialog<DlgDemoNPC>();
        if (npc != null)
        {
            npc.Release();
        }
    }
}
