/*
 * Shows floating tips from a pool of DlgTip3DCell objects. ShowServantUpgradeTip and
 * ShowSmallExpTip build the text and call ShowTip with a TipProperty. ShowTip drops the tip if any
 * listed dialog is showing, and turns world positions into UI positions. CreateMessage takes a
 * pooled cell, places it under CellRoot and starts its fade. mCurCount counts the cells handed
 * out, and ReleaseTip lowers it when a cell finishes.
 */
using System;
using UnityEngine;
using BelraVex;

public class DlgTip3DMan : DlgPanel
{
    /// <summary>
    /// Style for one kind of tip, set in the inspector because the class is serializable.
    /// </summary>
    [System.Serializable]
    public class TipProperty
    {
        public Color msgColor;

        public int bgWidth;

        public Color bgColor;

        public int tweenGroupID;

        public string[] ExceptDialogs; //用来屏蔽那些代表其他正在显示的界面的非激活态对话框名称

        public string[] ShowObjNames;

        public string[] HideObjNames;
    }

    public GameObject CellRoot;

    public float StayTime = 3.0f;

    public float AlphaChangeTime = 1.0f;

    public int MaxCount = 10;

    public TipProperty ServantUpgradeProperty;

    public TipProperty SmallExpProperty;

    public Transform DefaultPos;

    /// <summary>
    /// The child DlgTip3DCell found in OnInit, moved under this panel, turned off and used as the
    /// pool's template.
    /// </summary>
    private GameObject mPromptCellPrefab;

    private UIResPool mResPool;

    private int mCurCount = 0;


    public override void OnInit()
    {
        base.OnInit();

        mPromptCellPrefab = GetDialog<DlgTip3DCell>().gameObject;
        mPromptCellPrefab.transform.parent = transform;
        mPromptCellPrefab.SetActive(false);

        // The pool is built from the template, with MaxCount passed in.
        mResPool = new UIResPool(gameObject, mPromptCellPrefab, MaxCount);
    }

    private void ShowTip(string msg, Vector3 pos, bool is3DPos, TipProperty property)
    {
        if (string.IsNullOrEmpty(msg))
        {
            UELogMan.LogError("msg cannot be null or empty !", LoggerFile.LF_DEFAULT);
            return;
        }
        if (property == null)
        {
            return;
        }
        // If any dialog named in ExceptDialogs is showing, the tip is skipped. Empty names are
        // ignored.
        if (property.ExceptDialogs != null && property.ExceptDialogs.Length > 0)
        {
            for (int i = 0; i < property.ExceptDialogs.Length; i++)
            {
                if (string.IsNullOrEmpty(property.ExceptDialogs[i]))
                {
                    continue;
                }
                DlgPanel exceptDlg = UEGlobal.GetUIMan().GetDialog(property.ExceptDialogs[i]);
                if (exceptDlg != null && exceptDlg.IsShow())
                {
                    return;
                }
            }
        }
        // A world position is projected to the screen by the main camera, its z set to 0, and
        // turned back into a point by the UI camera. If either camera is missing, pos is used as
        // given. A 2D position of zero falls back to DefaultPos.
        if (!is3DPos)
        {
            if (Camera.main != null && UICamera.currentCamera != null)
            {
                pos = Camera.main.WorldToScreenPoint(pos);
                pos.z = 0;
                pos = UICamera.currentCamera.ScreenToWorldPoint(pos);
            }
        }
        else if (pos == Vector3.zero && DefaultPos != null)
        {
            pos = DefaultPos.position;
        }

        CreateMessage(msg, pos, property);
    }

    public void ShowServantUpgradeTip(Vector3 worldPos)
    {
        // Format is given only the format string and no arguments.
        string msg = string.Format(UEGlobal.GetString("SERVANT_UPGRADE_LEVEL"));
        ShowTip(msg, worldPos, false, ServantUpgradeProperty);
    }

    public void ShowSmallExpTip(Vector3 Pos2D, long expInc)
    {
        // For example, an expInc of 25 gives "EXP+25".
        string msg = "EXP+" + expInc;
        ShowTip(msg, Pos2D, true, SmallExpProperty);
    }

    protected void CreateMessage(string msg, Vector3 pos, TipProperty property)
    {
        if (mCurCount > MaxCount)
        {
            return;
        }
        DlgTip3DCell msgCell = CreateCell(msg, property);
        // The cell is put under CellRoot with an identity local transform, and then its world
        // position is set.
        UEMonoTools.SetChildIdentity(CellRoot, msgCell.gameObject, true);
        msgCell.transform.position = pos;
        msgCell.StartToChange();
    }

    /// <summary>
    /// Every cell taken from the pool adds one to mCurCount, and ReleaseTip takes one off when the
    /// cell's fade ends.
    /// </summary>
    protected DlgTip3DCell CreateCell(string msg, TipProperty property)
    {
        DlgTip3DCell cell = null;
        if (mResPool != null)
        {
            GameObject cellObj = mResPool.GetRes();
            cellObj.SetActive(true);
            cell = cellObj.GetComponent<DlgTip3DCell>();
            cell.Init(msg, property.msgColor, property.bgWidth, property.bgColor, property.tweenGroupID, 
                 property.ShowObjNames, property.HideObjNames, StayTime, AlphaChangeTime);
            mCurCount++;
        }
        return cell;
    }

    public int GetTipCount()
    {
        return mCurCount;
    }

    /// <summary>
    /// Returns the cell's object to the pool and lowers the count, so GetTipCount reaches 0 once
    /// every tip has finished.
    /// </summary>
    public void ReleaseTip(DlgTip3DCell dlgTip3DCell)
    {
        if (dlgTip3DCell != null && mResPool != null)
        {
            mResPool.ReleaseRes(dlgTip3DCell.gameObject);
            mCurCount--;
        }
    }
}
