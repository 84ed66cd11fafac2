/*
 * Declares a grid cell type holding UI references and a private dungeon dialog field, with no
 * methods.
 */
using UnityEngine;

public class DlgDungeonPrizeCell:DlgGridCell
{
    public DlgInventoryItem _ivtrItem;
    public Transform _otherItem;   
    public UILabel _label;
    public UISprite _icon;

    private DlgDungeon mDlgDungeon;
}
