/*
 * Fills one cell of the DlgMidas grid from a MidasData entry. It shows the diamond cost, the gold
 * gained and a diamond icon. Any widget left unassigned (null) is skipped.
 */
using System;
using UnityEngine;

public class DlgMidasCell : DlgGridCell
{
    private const string BindDiamond = "common_ico_diamond_blue";
    private const string Diamond = "common_ico_diamond_gold";

    public UILabel DiamondConsumeLabel;
    public UILabel GetGoldLabel;
    public UISprite DiamondSprite;

    public void Init(int index, DlgMidas.MidasData data)
    {
        this.Index = index;
        if(this.DiamondConsumeLabel != null)
        {
            this.DiamondConsumeLabel.text = data.diamondNum.ToString();
        }

        if(this.GetGoldLabel != null)
        {
            // When critNum is above 1, the label shows (goldNum + critFactor) and the multiplier.
            // For example, goldNum 100, critFactor 20 and critNum 3 give "120 X 3". Otherwise it
            // shows getMoney unchanged.
            if(data.critNum > 1)
            {
                this.GetGoldLabel.text = string.Format("{0} X {1}",data.goldNum + data.critFactor, data.critNum);
            }
            else
            {
                this.GetGoldLabel.text = data.getMoney.ToString();
            }
            
        }

        if(this.DiamondSprite != null)
        {
            // Bound diamonds use the blue icon and other diamonds use the gold one.
            if(data.bind)
            {
                this.DiamondSprite.spriteName = DlgMidasCell.BindDiamond;
            }
            else
            {
                this.DiamondSprite.spriteName = DlgMidasCell.Diamond;
            }
        }

    }
}
