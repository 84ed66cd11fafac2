/*
 * Adds win and fail counts, taken from value and value2, to the common rank row.
 */
using UnityEngine;
using System;
using LANRAREL.Rpcdata;

public class DlgRank3V3Cell : DlgRankCell 
{
    public UILabel WinLabel;
    public UILabel FailLabel;

    public override void Init(TopItem data, int rank)
    {
        base.Init(data, rank);
        if (data == null)
            return;

        if(WinLabel != null)
        {
            WinLabel.text = data.value.ToString();
        }

        if(FailLabel != null)
        {
            // The fail count is shown as an absolute value, so a stored -5 displays as 5.
            FailLabel.text = System.Math.Abs(data.value2).ToString();
        }
    }
}
