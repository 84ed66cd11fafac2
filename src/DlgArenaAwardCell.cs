/*
 * Fills one row of the offline arena award list with a rank range and two reward counts,
 * alternates the row background, and wires a token button to an item hover.
 */
using System;
using UnityEngine;

public class DlgArenaAwardCell : DlgScrollCell
{
    public UILabel _range;
    public UILabel _diamondCount;
    public UILabel _moneyCount;    
    public GameObject _bg1;
    public GameObject _bg2;
    public DlgButton TokenBtn;      //赛币奖励按钮监听

    public void Init(String rangeDes, int diamondCount, int moneyCount, int index)
    {
        Index = index;
        // Even indices show _bg1 and odd ones show _bg2, so neighbouring rows differ: row 0 uses
        // _bg1 and row 1 uses _bg2.
        if (index % 2 == 0)
        {
            if (null != _bg1)
            {
                _bg1.SetActive(true);
            }
            if (null != _bg2)
            {
                _bg2.SetActive(false);
            }
        }
        else
        {
            if (null != _bg1)
            {
                _bg1.SetActive(false);
            }
            if (null != _bg2)
            {
                _bg2.SetActive(true);
            }
        }

        if(null != _range)
        {
            _range.text = rangeDes;
        }
        if (null != _diamondCount)
        {
            _diamondCount.text = diamondCount.ToString();
        }
        if (null != _moneyCount)
        {
            _moneyCount.text = moneyCount.ToString();
        }
        if(null != TokenBtn)
        {
            TokenBtn.SetOnClickCallback(TokenBtnClickHandler);
        }
    }

    private void TokenBtnClickHandler()
    {
        // Opens a hover for a fixed item template ID, shown from the Other source.
        UIUtility.ShowIvtrItemHover(1890, DlgEquipHover.From.Other);
    }
}
