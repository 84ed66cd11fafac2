/*
 * Displays the host player's stats in a grid, with two tabs that switch which label of each row is
 * visible. OnInit wires the grid to OnInitCallBack, which writes one stat into each cell's Value1
 * label by cell index. It also wires the tab view to SelectCellBack and selects tab 0.
 * SelectCellBack plays that tab's tween group and sets mIsShowdes, which ShowDes reads to enable
 * either Value1 or Value on every grid cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgPlayerProp : DlgPanel
{
    public DlgSimpleGridView _gridView;
    public DlgSimpleTabView _tabView;

    /// <summary>
    /// True shows the numeric Value1 labels (tab 0); false shows the Value labels (tab 1).
    /// </summary>
    private bool mIsShowdes;

    public override void OnInit()
    {
        base.OnInit();

        _gridView.Init(OnInitCallBack, null);
        _tabView.Init(SelectCellBack);
        _tabView.UpdateView(0);
    }

    public override void OnShow()
    {
        base.OnShow();

        // Asks the grid to update its view on every show; OnInitCallBack is the grid's per-cell
        // callback.
        _gridView.UpdateView(-1);

    }

    private void SelectCellBack(DlgGridCell cell, int index)
    {
        // Both tween groups are reset before one is played, so switching tabs does not leave the
        // other group's animation part-way through. An index other than 0 or 1 only resets them
        // and keeps the previous mIsShowdes.
        UEUITools.ResetTween(gameObject, 1, true, false);
        UEUITools.ResetTween(gameObject, 2, true, false);

        switch (index)
        {
            case 0:
                UEUITools.PlayTween(gameObject, 1, true, false);
                mIsShowdes = true;
                break;
            case 1:
                UEUITools.PlayTween(gameObject, 2, true, false);
                mIsShowdes = false;
                break;
        }

        ShowDes();
    }


    public void OnInitCallBack(DlgGridCell cell, int index)
    {
        // Nothing is written while there is no host player or no extended properties, so the label
        // keeps its previous text.
        UEHostPlayer player = UEGlobal.GetHostPlayer();

        if (player == null || player.ExtProp == null)
        {
            return;
        }
        

        // The cell index selects a fixed stat; indices above 26 leave the label untouched.
        UILabel valueLabel = UEMonoTools.GetComponentInChildrenByName<UILabel>(cell.gameObject, "Value1", false, false);
        switch (index)
        {
            case 0:
                valueLabel.text = player.MaxHP.ToString();
                break;
            case 1:
                // Shown as a range, e.g. low 120 and high 180 gives "120-180".
                valueLabel.text = player.ExtProp.dmgLow + "-" + player.ExtProp.dmgHigh;
                break;
            case 2:
                // Indices 2 to 6 map to propDmg elements 0 to 4, so propDmg must hold at least
                // five entries.
                valueLabel.text = player.ExtProp.propDmg[0].ToString();
                break;
            case 3:
                valueLabel.text = player.ExtProp.propDmg[1].ToString();
                break;
            case 4:
                valueLabel.text = player.ExtProp.propDmg[2].ToString();
                break;
            case 5:
                valueLabel.text = player.ExtProp.propDmg[3].ToString();
                break;
            case 6:
                valueLabel.text = player.ExtProp.propDmg[4].ToString();
                break;
            case 7:
                valueLabel.text = player.ExtProp.def.ToString();
                break;
            case 8:
                valueLabel.text = player.ExtProp.attack.ToString();
                break;
            case 9:
                valueLabel.text = player.ExtProp.armor.ToString();
                break;
            case 10:
                valueLabel.text = player.ExtProp.luckDmgRate.ToString();
                break;
            case 11:
                valueLabel.text = player.ExtProp.critRate.ToString();
                break;
            case 12:
                valueLabel.text = player.ExtProp.impairCritRate.ToString();
                break;
            case 13:
                // Ratios are scaled to percent, e.g. 1.5 becomes "150%".
                valueLabel.text = (player.ExtProp.critDmgRatio * 100.0f).ToString() + "%";
                break;
            case 14:
                valueLabel.text = (player.ExtProp.impairCritDmgRatio * 100.0f).ToString() + "%";
                break;
            case 15:
                // Index 15 reads hpGen[1] and index 16 reads hpGen[0]; each is inserted into the
                // localized SPEED_UNIT_HP format.
                valueLabel.text = string.Format(UEGlobal.GetString("SPEED_UNIT_HP"), player.ExtProp.hpGen[1].ToString());
                break;
            case 16:
                valueLabel.text = string.Format(UEGlobal.GetString("SPEED_UNIT_HP"), player.ExtProp.hpGen[0].ToString());
                break;
            case 17:
                // Indices 17 to 21 pass slots 0 to 4 to the master string helper, and indices 22
                // to 26 pass slots 0 to 4 to the resist string helper.
                valueLabel.text = UEGlobal.GetHostMatsterStr(0);
                break;
            case 18:
                valueLabel.text = UEGlobal.GetHostMatsterStr(1);
                break;
            case 19:
                valueLabel.text = UEGlobal.GetHostMatsterStr(2);
                break;
            case 20:
                valueLabel.text = UEGlobal.GetHostMatsterStr(3);
                break;
            case 21:
                valueLabel.text = UEGlobal.GetHostMatsterStr(4);
                break;
            case 22:
                valueLabel.text = UEGlobal.GetHostResistStr(0);
                break;
            case 23:
                valueLabel.text = UEGlobal.GetHostResistStr(1);
                break;
            case 24:
                valueLabel.text = UEGlobal.GetHostResistStr(2);
                break;
            case 25:
                valueLabel.text = UEGlobal.GetHostResistStr(3);
                break;
            case 26:
                valueLabel.text = UEGlobal.GetHostResistStr(4);
                break;

            default:
                break;
        }
    }
    void ShowDes()
    {
        // Applies mIsShowdes to every existing cell; a null list means there is nothing to toggle.
        List<DlgGridCell> list = _gridView.GetCellList();
        if (list == null)
        {
            return;
        }

        UILabel valueLabel, valueLabel1;
        for (int i = 0; i < list.Count;  i++)
        {
            // Each cell must contain children named Value and Value1, and exactly one of them is
            // enabled.
            valueLabel = UEMonoTools.GetComponentInChildrenByName<UILabel>(list[i].gameObject, "Value", false, false);
            valueLabel1 = UEMonoTools.GetComponentInChildrenByName<UILabel>(list[i].gameObject, "Value1", false, false);
            if (mIsShowdes)
            {
                valueLabel1.enabled = true;
                valueLabel.enabled = false;
            }
            else
            {
                valueLabel1.enabled = false;
                valueLabel.enabled = true;
            }
        }
    }
}
