/*
 * Shows three tiers of experience compensation, one free and two paid, and lets the player claim
 * one through a yes/no box. OnInit reads the compensation manager and the special ID config once,
 * wires the three buttons, and fills the parts that do not change: VIP bonus badges, ratio labels
 * and cost icons. UpdateView fills amounts, percentages of the next level and costs from the
 * manager. A paid click checks funds in GetGain and opens the box, and CallbackBuy checks funds
 * again before sending the claim command. The click handlers read specialConfig, which only OnInit
 * assigns, so they rely on OnInit having run first.
 */
using System;
using UnityEngine;


class DlgExpCompensation : DlgPanel
{
    public UILabel FreeExpRatio;
    public UILabel FreeExp;
    public UILabel FreeExpPercent;
    public DlgButton FreeBtn;
    public UISprite FreevipIcon;
    public UILabel FreevipExpAddLabel;

    public UILabel TwoExpRatio;
    public UILabel TwoExp;
    public UILabel TwoExpPercent;
    public UILabel TwoCostItem;
    public UISprite TwoItemIcon;
    public DlgButton TwoBtn;
    public UISprite TwovipIcon;
    public UILabel TwovipExpAddLabel;

    public UILabel ThreeExpRatio;
    public UILabel ThreeExp;
    public UILabel ThreeExpPercent;
    public UILabel ThreeCostItem;
    public UISprite ThreeItemIcon;
    public DlgButton ThreeBtn;
    public UISprite ThreevipIcon;
    public UILabel ThreevipExpAddLabel;

    public UILabel DownGetExp;
    /// <summary>
    /// Cached by OnInit; UpdateView and the click handlers send or show nothing while it is null.
    /// </summary>
    UEExpCompensationMan expCompensation = null;
    /// <summary>
    /// Entries 0, 1 and 2 of compensate_exp_info belong to the free, second and third tiers; each
    /// supplies the ratio shown and the cost type used for the icon and the claim.
    /// </summary>
    SPECIAL_ID_CONFIG specialConfig = null;
    public override void OnInit()
    {
        base.OnInit();

        expCompensation = UEGlobal.GetExpCompensation( );
        if (FreeBtn != null) 
        {
            FreeBtn.SetOnClickCallback(FreeOnlcik);
        }
        if(TwoBtn != null)
        {
            TwoBtn.SetOnClickCallback (TwoOnclick);
        }
        if(ThreeBtn != null)
        {
            ThreeBtn.SetOnClickCallback (ThreeOnclick);
        }

        // With no VIP info the level falls back to 0.
        int vipLevel = UEGlobal.GetVipInfo() != null ? UEGlobal.GetVipInfo().VipLevel : 0;

        //免费领取部分
        if (FreevipIcon != null && FreevipExpAddLabel != null)
        {
            // The three badge blocks follow the same rule: the bonus text is set in both cases; if
            // the player's own VIP level grants the bonus, the badge shows that level's icon in
            // color, otherwise it shows, grayed, the icon of the first VIP level that grants it. A
            // block is skipped when its icon or its label is missing.
            FreevipExpAddLabel.text = UEHostVip.GetShowExpString(UEHostVip.EXP_RATIO.COMPENSATE_EXT_RATIO);
            if (UEHostVip.IsMyVipHaveExpAddtion(UEHostVip.EXP_RATIO.COMPENSATE_EXT_RATIO))
            {
                FreevipIcon.spriteName = UEHostVip.GetVipIconName(vipLevel);
                FreevipIcon.SetGray(false);
                FreevipExpAddLabel.SetGray(false);
            }
            else
            {
                FreevipIcon.spriteName = UEHostVip.GetVipIconName(UEHostVip.GetFirstExpHaveAddition(UEHostVip.EXP_RATIO.COMPENSATE_EXT_RATIO));
                FreevipIcon.SetGray(true);
                FreevipExpAddLabel.SetGray(true);
            }
        }

        if (TwovipIcon != null && TwovipExpAddLabel != null)
        {
            TwovipExpAddLabel.text = UEHostVip.GetShowExpString(UEHostVip.EXP_RATIO.COMPENSATE_EXT_RATIO);
            if (UEHostVip.IsMyVipHaveExpAddtion(UEHostVip.EXP_RATIO.COMPENSATE_EXT_RATIO))
            {
                TwovipIcon.spriteName = UEHostVip.GetVipIconName(vipLevel);
                TwovipIcon.SetGray(false);
                TwovipExpAddLabel.SetGray(false);
            }
            else
            {
                TwovipIcon.spriteName = UEHostVip.GetVipIconName(UEHostVip.GetFirstExpHaveAddition(UEHostVip.EXP_RATIO.COMPENSATE_EXT_RATIO));
                TwovipIcon.SetGray(true);
                TwovipExpAddLabel.SetGray(true);
            }
        } 

        if (ThreevipIcon != null && ThreevipExpAddLabel != null)
        {
            ThreevipExpAddLabel.text = UEHostVip.GetShowExpString(UEHostVip.EXP_RATIO.COMPENSATE_EXT_RATIO);
            if (UEHostVip.IsMyVipHaveExpAddtion(UEHostVip.EXP_RATIO.COMPENSATE_EXT_RATIO))
            {
                ThreevipIcon.spriteName = UEHostVip.GetVipIconName(vipLevel);
                ThreevipIcon.SetGray(false);
                ThreevipExpAddLabel.SetGray(false);
            }
            else
            {
                ThreevipIcon.spriteName = UEHostVip.GetVipIconName(UEHostVip.GetFirstExpHaveAddition(UEHostVip.EXP_RATIO.COMPENSATE_EXT_RATIO));
                ThreevipIcon.SetGray(true);
                ThreevipExpAddLabel.SetGray(true);
            }
        } 
   
        specialConfig = UEDataUtil.GetSpecialIDConfig();
        if(specialConfig != null)
        {
            if(FreeExpRatio != null)
            {
                // The ratio is a fraction, so 0.5 is shown as "50%".
                FreeExpRatio.text = (specialConfig.compensate_exp_info[0].compensate_exp_ratio*100.0f) + "%";
            }
            if(TwoExpRatio != null)
            {
                TwoExpRatio.text = (specialConfig.compensate_exp_info[1].compensate_exp_ratio*100.0f) + "%";
            }
            if(ThreeExpRatio != null)
            {
                ThreeExpRatio.text = (specialConfig.compensate_exp_info[2].compensate_exp_ratio*100.0f) + "%";
            }
			
            // The free tier gets no cost icon; only the two paid tiers show what they charge.
            ShowUIIcon(TwoItemIcon, specialConfig.compensate_exp_info[1].compensate_exp_item);
            ShowUIIcon(ThreeItemIcon, specialConfig.compensate_exp_info[2].compensate_exp_item);
        }
    }
    //type: 0-经验 1-金币 2-蓝钻 3-钻石
    void ShowUIIcon(UISprite sp, int type)
    {
        // Type 0 sets an empty sprite name, so the icon shows nothing; any value outside 0 to 3
        // leaves the sprite as it was. Every icon comes from the Main atlas.
        switch (type)
        {
            case 0:
                SetSprite(sp, UIAtlasMan.AtlasType.Main, String.Empty);
                break;

            case 1:
                SetSprite(sp, UIAtlasMan.AtlasType.Main, "common_ico_gold");
                break;

            case 2:
                SetSprite(sp, UIAtlasMan.AtlasType.Main, "common_ico_diamond_blue");
                break;
            case 3:
                SetSprite(sp, UIAtlasMan.AtlasType.Main, "common_ico_diamond_gold");
                break;
        }
    }

    void SetSprite(UISprite IconSprite, UIAtlasMan.AtlasType atlasType, string spriteName)
    {
        // A missing sprite is skipped; the atlas is assigned before the sprite name, which is
        // resolved against it.
        if (IconSprite != null)
        {
            IconSprite.atlas = UEGlobal.GetAtlasMan().GetAltas(atlasType);
            IconSprite.spriteName = spriteName;
        }
    }

    public void UpdateView()
    {
        long nextLevelNeedExp = 0;
        long currentExp = 0;

        // Only nextLevelNeedExp is used here, as the divisor for the three percentages.
        UEPlayerUtil.GetExp(out currentExp, out nextLevelNeedExp);

        // Returns after the exp read, leaving every label unchanged.
        if (expCompensation == null)
        {
            return;
        }

        if (FreeExp != null)
        {
            FreeExp.text = expCompensation.exp1.ToString();
        }

        if(FreeExpPercent != null)
        {
            // Long integer division truncates: exp1 of 250 with 1000 needed gives 25000 / 1000 =
            // 25, shown as "25%"; 999 gives 99, not 99.9. An amount larger than the level need
            // shows above 100%.
            FreeExpPercent.text = ((expCompensation.exp1 * 100) / nextLevelNeedExp).ToString("0")+"%";
        }

        if (TwoExp != null)
        {
            TwoExp.text = expCompensation.exp2.ToString();
        }

        if(TwoExpPercent != null)
        {
            TwoExpPercent.text = ((expCompensation.exp2 * 100) / nextLevelNeedExp).ToString("0")+"%";
        }

        if (ThreeExp != null)
        {
            ThreeExp.text = expCompensation.exp3.ToString();
        }

        if(ThreeExpPercent != null)
        {
            ThreeExpPercent.text = ((expCompensation.exp3 * 100) / nextLevelNeedExp).ToString("0")+"%";
        }

        if (DownGetExp != null)
        {
            // The bottom label repeats the free tier's amount.
            DownGetExp.text = expCompensation.exp1.ToString();
        }
		
        if(TwoCostItem != null)
        {
            // Costs are shown as plain numbers; the currency is shown by the icons set in OnInit.
            TwoCostItem.text = expCompensation.cashCost2.ToString();
        }

        if(ThreeCostItem != null)
        {
            ThreeCostItem.text = expCompensation.cashCost3.ToString();
        }
    }

    public void FreeOnlcik()
    {
        // The free tier's cost type from config entry 0 travels as info1 so CallbackBuy can
        // dispatch on it; info2 is 0 because nothing is charged.
        int type = specialConfig.compensate_exp_info[0].compensate_exp_item;

        if (expCompensation != null)
        {
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, String.Format(UEGlobal.GetString("EXPCOMPENSATION_FREE"), expCompensation.exp1), string.Empty, CallbackBuy, type, 0);
        }
    }


    /// <summary>
    /// Checks that the player can pay before asking for confirmation; when a check fails no box
    /// opens and nothing is sent. Cost type 1 is checked against money, 3 against cash, and 2 tries
    /// bind cash first and then cash; any other type does nothing. The type and count given to the
    /// box come back to CallbackBuy as info1 and info2.
    /// </summary>
    public void GetGain(int mCostCount,int costType, long exp)
    {
        UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
        if (hostTreasure == null)
        {
            return;
        }
        switch (costType)
        {
            case 1:
                if (hostTreasure.CheckMoney(mCostCount, true))
                {
                    UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, String.Format(UEGlobal.GetString("EXPCOMPENSATION_COIN"), mCostCount, exp), string.Empty, CallbackBuy, costType, mCostCount);
                }
                break;
            case 2:
                long tmp = 0;
                if (hostTreasure.CheckBindCash(mCostCount))
                {
                    UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, String.Format(UEGlobal.GetString("EXPCOMPENSATION_BLUE"), mCostCount, exp), string.Empty, CallbackBuy, costType, mCostCount);
                }
                else if (hostTreasure.CheckCash(mCostCount, ref tmp, true))
                {
                    // Bind cash exists but falls short, so the message splits the price: a cost of
                    // 100 with 30 bind cash shows 30 from bind cash and 70 from the other
                    // currency.
                    if (hostTreasure.BindCash > 0)
                    {
                        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, String.Format(UEGlobal.GetString("EXPCOMPENSATION_BLUE_GOLD"),
                            (hostTreasure.BindCash), (mCostCount - hostTreasure.BindCash), exp), string.Empty, CallbackBuy, costType, mCostCount);
                    }
                    else
                    {
                        // No bind cash at all, so the whole price is quoted in the cash-only
                        // message.
                        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, String.Format(UEGlobal.GetString("EXPCOMPENSATION_GOLD"), mCostCount, exp),
                            string.Empty, CallbackBuy, costType, mCostCount);
                    }
                }
                break;
            case 3:
                long tmp1 = 0;
                if (hostTreasure.CheckCash(mCostCount, ref tmp1))
                {
                    UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, String.Format(UEGlobal.GetString("EXPCOMPENSATION_GOLD"), mCostCount, exp), 
                        string.Empty, CallbackBuy, costType, mCostCount);
                }
                break;
        }


    }

    public void TwoOnclick()
    {
        if (expCompensation != null)
        {
            // Cost and amount come from the manager, but the cost type comes from config entry 1.
            int mCostCount = expCompensation.cashCost2;
            int costType = specialConfig.compensate_exp_info[1].compensate_exp_item;
            long exp = expCompensation.exp2;

            GetGain(mCostCount, costType, exp);
        }
    }

    public void ThreeOnclick()
    {
        if (expCompensation != null)
        {
            int mCostCount = expCompensation.cashCost3;
            // Same as TwoOnclick with the third tier's cost and amount and config entry 2.
            int costType = specialConfig.compensate_exp_info[2].compensate_exp_item;
            long exp = expCompensation.exp3;

            GetGain(mCostCount, costType, exp);
        }
    }

    protected void CallbackBuy(DlgMsgBox.MB_BUTTON btn, object info1 = null, object info2 = null, object info3 = null)
    {
        // Any button other than OK is ignored.
        if (btn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
            if (hostTreasure == null)
            {
                return;
            }
            
            // info1 and info2 are unboxed as int; every PopupMsgBox call in this class passes ints
            // there.
            int type = (int)info1;
            int nums = (int)info2;

            if (expCompensation != null)
            {
               
                // Funds are checked again at confirm time, so a balance that dropped while the box
                // was open sends nothing; type 0 is sent without a check. For type 2 the check
                // here uses CheckCash, not CheckBindCash as in GetGain.
                switch (type)
                {
                    case 0:
                        // The byte sent is the cost type, not the tier index.
                        UEC2SCmd.GainCompensateExp((byte)type);
                        break;
                    case 1:
                        if (hostTreasure.CheckMoney(nums, true))
                        {
                            UEC2SCmd.GainCompensateExp((byte)type);
                        }
                        break;
                    case 2:
                        long tmp = 0;
                        if (hostTreasure.CheckCash(nums, ref tmp, true))
                        {
                            UEC2SCmd.GainCompensateExp((byte)type);
                        }
                        break;
                    case 3:
                        long tmp1 = 0;
                        if (hostTreasure.CheckCash(nums, ref tmp1))
                        {
                            UEC2SCmd.GainCompensateExp((byte)type);
                        }
						break;
                }
            }
        }
    }
}
