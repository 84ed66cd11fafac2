/*
 * Fills one grid cell of a strength point list from a StrengthData entry. Type 0 shows only the
 * free block. Any other type shows the paid block with its cost and gain counts and picks an icon
 * sprite by type.
 */
using System;
using UnityEngine;

public class DlgStrengthPointCell : DlgGridCell
{
	public UILabel ConsumeLabel;

	public UILabel GetNumLabel;

	public UISprite Sprite;

	public GameObject NotFreeObj;

	public GameObject FreeObj;

	private const string BindDiamond = "Item_Diamond_Blue";

	private const string Diamond = "Item_Diamond_Gold";

	private const string Item = "Item_EnergyPotion";

	public void Init(int index, DlgStrengthPoint.StrengthData data)
	{
		this.Index = index;
		// Types 1, 2 and 3 each set their own sprite name. Any other non-zero type still shows the
		// counts but leaves the sprite as it was.
		if (data.type == 0)
		{
			if (this.FreeObj != null)
			{
				this.FreeObj.SetActive(true);
			}
			if (this.NotFreeObj != null)
			{
				this.NotFreeObj.SetActive(false);
			}
		}
		else
		{
			if (this.FreeObj != null)
			{
				this.FreeObj.SetActive(false);
			}
			if (this.NotFreeObj != null)
			{
				this.NotFreeObj.SetActive(true);
			}
			if (this.ConsumeLabel != null)
			{
				this.ConsumeLabel.text = data.Num.ToString();
			}
			if (this.GetNumLabel != null)
			{
				this.GetNumLabel.text = data.NumGet.ToString();
			}
			if (data.type == 1 && this.Sprite != null)
			{
				this.Sprite.spriteName = "Item_EnergyPotion";
			}
			else if (data.type == 2 && this.Sprite != null)
			{
				this.Sprite.spriteName = "Item_Diamond_Blue";
			}
			else if (data.type == 3 && this.Sprite != null)
			{
				this.Sprite.spriteName = "Item_Diamond_Gold";
			}
		}
	}
}
