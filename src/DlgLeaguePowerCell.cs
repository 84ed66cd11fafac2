/*
 * Shows one row of league permissions: a label and five checkboxes, where box i stands for caste
 * i+1 as mapped by GetCasteName. Init reads the host player's caste from the league detail into
 * mHostCaste. It then sets each box from the matching entry of lst, hides boxes outside the caste
 * range stored in the LEAGUE_RIGTH_DICT row picked by mIndex, and finally attaches one handler per
 * box. Each OnCheckedN handler runs after the user toggles a box and undoes that toggle with an
 * error tip when mHostCaste is not above N or when checking would leave the row's range.
 */
using System.Collections.Generic;
using UnityEngine;

public class DlgLeaguePowerCell : DlgGridCell
{
    public List<DlgCheckBox> CheckBoxList;
    public UILabel NameLabel;

    /// <summary>
    /// Stays -1 until Init finds league, detail and host player; with -1 every OnCheckedN handler
    /// refuses the toggle, since -1 is not above any of 1 to 5.
    /// </summary>
    private int mHostCaste = -1;
    private const int VIEW_COUNT = 5;

    /// <summary>
    /// Expects lst and CheckBoxList to hold at least five entries each, in the same order; if any
    /// of the three lookups fails it returns before anything is shown or any handler is attached.
    /// </summary>
    public void Init(List<int> lst, bool canEdit)
    {
        UELeague league = UEGlobal.GetHostLeague();
        if (league == null)
        {
            return;
        }

        UELeagueDetail theDetail = league.GetDetail();
        if (theDetail == null)
        {
            return;
        }

        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null)
        {
            return;
        }
        
        mHostCaste = (int)theDetail.GetCaste(hostPlayer.CID);

        if (NameLabel != null)
        {
            // The text key ends in mIndex, so row 3 reads the string stored under
            // LEAGUE_POWER_NAME3.
            NameLabel.text = string.Format(UEGlobal.GetString("LEAGUE_POWER_NAME" + mIndex));
        }

        // A positive entry checks the box and zero or a negative entry unchecks it; lst[0] drives
        // box 0, lst[1] box 1, and so on up to lst[4].
        if (lst[0] > 0)
        {
            CheckBoxList[0].SetChecked(true, false);
        }
        else
        {
            CheckBoxList[0].SetChecked(false, false);
        }
        if (lst[1] > 0)
        {
            CheckBoxList[1].SetChecked(true, false);
        }
        else
        {
            CheckBoxList[1].SetChecked(false, false);
        }
        if (lst[2] > 0)
        {
            CheckBoxList[2].SetChecked(true, false);
        }
        else
        {
            CheckBoxList[2].SetChecked(false, false);
        }
        if (lst[3] > 0)
        {
            CheckBoxList[3].SetChecked(true, false);
        }
        else
        {
            CheckBoxList[3].SetChecked(false, false);
        }
        if (lst[4] > 0)
        {
            CheckBoxList[4].SetChecked(true, false);
        }
        else
        {
            CheckBoxList[4].SetChecked(false, false);
        }

        // In editable mode, boxes below the row's lower caste (column 2) or above its upper caste
        // (column 1) are hidden and the rest are enabled. With column 1 = 4 and column 2 = 2, box
        // 0 is hidden (0 < 1), box 4 is hidden (4 > 3), and boxes 1 to 3, for castes 2 to 4, stay
        // usable.
        if (canEdit)
        {
            for (int index = 0; index < CheckBoxList.Count; index++)
            {
                if(index < UELeagueDef.LEAGUE_RIGTH_DICT[mIndex, 2] - 1)
                {
                    CheckBoxList[index].gameObject.SetActive(false);
                    continue;
                }
                if (index > UELeagueDef.LEAGUE_RIGTH_DICT[mIndex, 1] - 1)
                {
                    CheckBoxList[index].gameObject.SetActive(false);
                    continue;
                }
                CheckBoxList[index].SetEnable(true, true);
            }
        }
        else
        {
            for (int index = 0; index < CheckBoxList.Count; index++)
            {
                // Rows 0 and 15 skip the range check, so all five of their boxes stay visible but
                // disabled.
                if(mIndex == 0 || mIndex == 15)
                {
                    CheckBoxList[index].SetEnable(false, true);
                    continue;
                }
                // Other rows use the same hiding rule as the editable branch, and the boxes left
                // visible are shown disabled.
                if (index < UELeagueDef.LEAGUE_RIGTH_DICT[mIndex, 2] - 1)
                {
                    CheckBoxList[index].gameObject.SetActive(false);
                    continue;
                }
                if (index > UELeagueDef.LEAGUE_RIGTH_DICT[mIndex, 1] - 1)
                {
                    CheckBoxList[index].gameObject.SetActive(false);
                    continue;
                }
                CheckBoxList[index].SetEnable(false, false);
            }
        }

        // Handlers are attached only after the initial states above, so on the first Init those
        // SetChecked calls cannot reach them.
        CheckBoxList[0].SetOnCheckCallback(OnChecked1);
        CheckBoxList[1].SetOnCheckCallback(OnChecked2);
        CheckBoxList[2].SetOnCheckCallback(OnChecked3);
        CheckBoxList[3].SetOnCheckCallback(OnChecked4);
        CheckBoxList[4].SetOnCheckCallback(OnChecked5);
    }

    /// <summary>
    /// Box 0 stands for caste 1. A host caste of 1 or lower is refused and the box is flipped back
    /// to its prior state. Checking is also refused when the row's lower caste (column 2) is above
    /// 1, and the tip names that lower caste.
    /// </summary>
    private void OnChecked1(bool isChecked)
    {
        if(mHostCaste <= 1)
        {
            CheckBoxList[0].SetChecked(!isChecked, false);
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_POWER_CASTE_OP_ILLEGAL"), DlgTipMan.MessageType.ERROR, false);
            return;
        }
        if (isChecked)
        {
            if(1 < UELeagueDef.LEAGUE_RIGTH_DICT[mIndex, 2])
            {
                CheckBoxList[0].SetChecked(!isChecked, false);
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("LEAGUE_POWER_CASTE_LOWER_BOND"), GetCasteName(UELeagueDef.LEAGUE_RIGTH_DICT[mIndex, 2])), DlgTipMan.MessageType.ERROR, false);
                return;
            }
        }
    }

    /// <summary>
    /// Box 1 (caste 2) needs mHostCaste above 2, and checking it also needs the row's lower caste
    /// to be at most 2 and its upper caste at least 2. For a row with column 2 = 3, checking fails
    /// the first range test and the tip names caste 3 through GetCasteName.
    /// </summary>
    private void OnChecked2(bool isChecked)
    {
        if(mHostCaste <= 2)
        {
            CheckBoxList[1].SetChecked(!isChecked, false);
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_POWER_CASTE_OP_ILLEGAL"), DlgTipMan.MessageType.ERROR, false);
            return;
        }
        if (isChecked)
        {
            if (2 < UELeagueDef.LEAGUE_RIGTH_DICT[mIndex, 2])
            {
                CheckBoxList[1].SetChecked(!isChecked, false);
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("LEAGUE_POWER_CASTE_LOWER_BOND"), GetCasteName(UELeagueDef.LEAGUE_RIGTH_DICT[mIndex, 2])), DlgTipMan.MessageType.ERROR, false);
                return;
            }
            if(2 > UELeagueDef.LEAGUE_RIGTH_DICT[mIndex, 1])
            {
                CheckBoxList[1].SetChecked(!isChecked, false);
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("LEAGUE_POWER_CASTE_UPPER_BOND"), GetCasteName(UELeagueDef.LEAGUE_RIGTH_DICT[mIndex, 1])), DlgTipMan.MessageType.ERROR, false);
                return;
            }
        }
    }
    
    /// <summary>
    /// Same rules for box 2 and caste 3: the host caste must be above 3 and the row range must
    /// cover 3.
    /// </summary>
    private void OnChecked3(bool isChecked)
    {
        if(mHostCaste <= 3)
        {
            CheckBoxList[2].SetChecked(!isChecked, false);
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_POWER_CASTE_OP_ILLEGAL"), DlgTipMan.MessageType.ERROR, false);
            return;
        }
        if (isChecked)
        {
            if (3 < UELeagueDef.LEAGUE_RIGTH_DICT[mIndex, 2])
            {
                CheckBoxList[2].SetChecked(!isChecked, false);
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("LEAGUE_POWER_CASTE_LOWER_BOND"), GetCasteName(UELeagueDef.LEAGUE_RIGTH_DICT[mIndex, 2])), DlgTipMan.MessageType.ERROR, false);
                return;
            }
            if (3 > UELeagueDef.LEAGUE_RIGTH_DICT[mIndex, 1])
            {
                CheckBoxList[2].SetChecked(!isChecked, false);
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("LEAGUE_POWER_CASTE_UPPER_BOND"), GetCasteName(UELeagueDef.LEAGUE_RIGTH_DICT[mIndex, 1])), DlgTipMan.MessageType.ERROR, false);
                return;
            }
        }
    }

    /// <summary>
    /// Same rules for box 3 and caste 4, so only a host caste of 5 or more gets past the first
    /// test.
    /// </summary>
    private void OnChecked4(bool isChecked)
    {
        if(mHostCaste <= 4)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_POWER_CASTE_OP_ILLEGAL"), DlgTipMan.MessageType.ERROR, false);
            CheckBoxList[3].SetChecked(!isChecked, false);
            return;
        }
        if (isChecked)
        {
            if (4 < UELeagueDef.LEAGUE_RIGTH_DICT[mIndex, 2])
            {
                CheckBoxList[3].SetChecked(!isChecked, false);
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("LEAGUE_POWER_CASTE_LOWER_BOND"), GetCasteName(UELeagueDef.LEAGUE_RIGTH_DICT[mIndex, 2])), DlgTipMan.MessageType.ERROR, false);
                return;
            }
            if (4 > UELeagueDef.LEAGUE_RIGTH_DICT[mIndex, 1])
            {
                CheckBoxList[3].SetChecked(!isChecked, false);
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("LEAGUE_POWER_CASTE_UPPER_BOND"), GetCasteName(UELeagueDef.LEAGUE_RIGTH_DICT[mIndex, 1])), DlgTipMan.MessageType.ERROR, false);
                return;
            }
        }
    }

    /// <summary>
    /// Box 4 stands for caste 5 and is accepted only when mHostCaste exceeds 5; when checking, only
    /// the row's upper caste (column 1) is compared.
    /// </summary>
    private void OnChecked5(bool isChecked)
    {
        if(mHostCaste <= 5)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_POWER_CASTE_OP_ILLEGAL"), DlgTipMan.MessageType.ERROR, false);
            CheckBoxList[4].SetChecked(!isChecked, false);
            return;
        }
        if (isChecked)
        {
            if (5 > UELeagueDef.LEAGUE_RIGTH_DICT[mIndex, 1])
            {
                CheckBoxList[4].SetChecked(!isChecked, false);
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("LEAGUE_POWER_CASTE_UPPER_BOND"), GetCasteName(UELeagueDef.LEAGUE_RIGTH_DICT[mIndex, 1])), DlgTipMan.MessageType.ERROR, false);
                return;
            }
        }
    }

    /// <summary>
    /// Maps castes 1 to 5 to their localized names; any other value, including the -1 default of
    /// mHostCaste, gives an empty string.
    /// </summary>
    public string GetCasteName(int caste)
    {
        switch (caste)
        {
            case 1:
                return UEGlobal.GetString("LEAGUE_CASTE_MEMBER");
            case 2:
                return UEGlobal.GetString("LEAGUE_CASTE_ELITE");
            case 3:
                return UEGlobal.GetString("LEAGUE_CASTE_LAWMAN");
            case 4:
                return UEGlobal.GetString("LEAGUE_CASTE_VICECHAIRMAN");
            case 5:
                return UEGlobal.GetString("LEAGUE_CASTE_CHAIRMAN");
        }
        return string.Empty;
    }
}
