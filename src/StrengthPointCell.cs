/*
 * Grid cell for one strength purchase option. Type 0 shows the free variant. Any other type shows
 * the cost (Num) and the amount gained (NumGet), with the icon chosen by type: the gold diamond
 * for 1 and 3, the blue one for 2.
 */
using System;
using UnityEngine;

public class StrengthPointCell : DlgGridCell
{
    private const string BindDiamond = "common_ico_diamond_blue";
    private const string Diamond = "common_ico_diamond_gold";
    private const string Item = "common_ico_diamond_gold";

    public UILabel ConsumeLabel;
    public UILabel GetNumLabel;
    public UISprite Sprite;
    public GameObject NotFreeObj;
    public GameObject FreeObj;

    public void Init(int index, DlgStrengthPoint.StrengthData data)
    {
        Index = index;
        if (data.type == 0)
        {
            if (FreeObj != null)
            {
                FreeObj.SetActive(true);
            }
            if (NotFreeObj != null)
            {
                NotFreeObj.SetActive(false);
            }
        }
        else
        {
            if (FreeObj != null)
            {
                FreeObj.SetActive(false);
            }
            if (NotFreeObj != null)
            {
                NotFreeObj.SetActive(true);
            }
            if (ConsumeLabel != null)
            {
                ConsumeLabel.text = data.Num.ToString();
            }
            if (GetNumLabel != null)
            {
                GetNumLabel.text = data.NumGet.ToString();
            }
            // A non-zero type other than 1, 2 or 3 leaves the sprite as it was.
            if (data.type == 1 && Sprite != null)
            {
                Sprite.spriteName = Diamond;
            }
            else if (data.type == 2 && Sprite != null)
            {
                Sprite.spriteName = BindDiamond;
            }
            else if (data.type == 3 && Sprite != null)
            {
                Sprite.spriteName = Diamond;

            }
        }
    }
}
