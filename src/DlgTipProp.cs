/*
 * Shows a list of player property increases in a grid and hides itself after a delay. Init stores
 * the list, creates one grid cell per entry and schedules the hide tween. Enabling the panel
 * schedules the hide again, and the tween's finish callback hides the panel. GetNextTipTime
 * reports how long the tip tween manager should wait before the next tip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgTipProp : DlgPanel, UETipTweenMan.ITipTween
{
    public class PlayerPropInc
    {
        public float num;
        public bool isPercent;
        public bool isSpeed;
        public string name;
        public string icon;

        public string GetMsg()
        {
            return name + "[00FF00]" + GetIncValue() + "[-]"; 
        }

        /// <summary>
        /// Prefixes "+" to the value. Speeds use the SPEED_UNIT_HP format, percentages are
        /// truncated to int before GetMasterOrResistString, and other numbers print as they are.
        /// </summary>
        public string GetIncValue()
        {
            string numStr;
            if (isSpeed)
            {
                numStr = string.Format(UEGlobal.GetString("SPEED_UNIT_HP"), num);
            }
            else if (isPercent)
            {
                numStr = UEGlobal.GetMasterOrResistString((int)num);
            }
            else
            {
                numStr = num.ToString();
            }

            return "+" + numStr;
        }
    }

    public DlgGridView PropView;

    public float StayTime = 1f;
    public int HideTweenGroupID = -2;
    public float NextTipTime = 1f;

    private List<PlayerPropInc> mIncList;

    public void Init(List<PlayerPropInc> incList)
    {
        mIncList = incList;

        // With a null or empty list, the grid is left as it was and Init schedules no hide.
        if (mIncList == null || mIncList.Count <= 0)
        {
            return;
        }

        if (PropView != null)
        {
            PropView.Init(mIncList.Count, OnCreateGridCell);
            PropView.UpdateView();
        }

        HandleHideTween();
    }

    private void OnCreateGridCell(DlgGridCell cell, int index)
    {
        // Label 0 gets the property name and label 1 the signed value; rows out of range or null
        // are left untouched.
        if (index >= 0 && index < mIncList.Count && mIncList[index] != null)
        {
            UILabel incName = cell.GetCellComponent<UILabel>(0);
            if (incName != null)
            {
                incName.text = mIncList[index].name;
            }

            UILabel incNum = cell.GetCellComponent<UILabel>(1);
            if (incNum != null)
            {
                incNum.text = mIncList[index].GetIncValue();
            }
        }
    }

    //播放消失tween
    private void PlayHideTween()
    {
        if (PropView != null)
        {
            // "HideTweenFinish" is looked up by name when the tween finishes, so it must match the
            // method name below.
            PropView.PlayViewTween(this, HideTweenGroupID, true, "HideTweenFinish");
        }
    }

    //处理消失tween
    private void HandleHideTween()
    {
        // Cancelling first means repeated Init or enable calls restart the StayTime countdown
        // instead of queuing several hides.
        if (IsInvoking("PlayHideTween"))
        {
            CancelInvoke("PlayHideTween");
        }

        Invoke("PlayHideTween", StayTime);
    }

    //消失tween完成
    private void HideTweenFinish()
    {
        Hide();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        HandleHideTween();
    }

    //得到下个Tip间隔时间
    public float GetNextTipTime()
    {
        return NextTipTime;
    }

    //清理
    protected override void OnDestroy()
    {
        base.OnDestroy();

        mIncList = null;
    }
}
