/*
 * Opens message boxes and stacks them under one center object. PopupMsgBox refuses a box whose
 * title and text match an open one. Otherwise it opens the box, gives it the lowest free screen
 * slot and the top depth, and tracks it. Each box's Close calls Remove, which drops the box,
 * closes the gap in depths, frees its slot and closes the manager once no boxes remain. Slots are
 * reused but never deleted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgMsgBoxManager : DlgPanel{
    public GameObject _center;
    private const int MAX_POS = 15;
    public UnityEngine.Vector2 _posOffset = new Vector2(20, -20);


    public UIPanel _uiPanel = null;
    private List<DlgMsgBox> mMsgBoxes = new List<DlgMsgBox>();
    private List<DlgMsgBox.MsgBoxPos> mMsgBoxPoses = new List<DlgMsgBox.MsgBoxPos>();


    public DlgMsgBox PopupMsgBox(DlgMsgBox.MB_STYLE dwType, string pszText, string ppszTittle, DlgMsgBox.DelegateMsgBox msgBoxCallBack,
        bool bBtnPosChange, object info1 = null, object info2 = null, object info3 = null) {            
        for (int i = 0; i < mMsgBoxes.Count; i++) {
            DlgMsgBox msgBox = mMsgBoxes[i];
            if (msgBox != null) {
                // A duplicate returns null instead of a box, so callers must allow for that.
                if (msgBox.TitleStr == ppszTittle && msgBox._text.text == pszText) { 
                    return null;
                }
            }
        }

        DlgMsgBox DlgMsgBox = UEGlobal.GetUIMan().OpenDialog<DlgMsgBox>(true);
        DlgMsgBox.Init(this, ppszTittle, pszText, dwType, bBtnPosChange, msgBoxCallBack, info1, info2, info3);
        DlgMsgBox.SetParent(_center);
        DlgMsgBox.SetPos(GetFreePos());
        AddDepth(DlgMsgBox);
        mMsgBoxes.Add(DlgMsgBox);
        return DlgMsgBox;
    }

    public void SetMsgBoxOnTop(DlgMsgBox DlgMsgBox) {
        // Raising works by taking the box out of the depth order and adding it back on top. With
        // boxes at 11, 12 and 13, raising 11 moves the others to 11 and 12 and puts it at 13.
        DeleteDepth(DlgMsgBox);
        AddDepth(DlgMsgBox);
    }

    public void Remove(DlgMsgBox DlgMsgBox) {
        mMsgBoxes.Remove(DlgMsgBox);
        DeleteDepth(DlgMsgBox);
        ReleasePos(DlgMsgBox._boxPos);
        if (mMsgBoxes.Count == 0) {
            UEGlobal.GetUIMan().CloseDialog<DlgMsgBoxManager>();
        }
    }

    void DeleteDepth(DlgMsgBox DlgMsgBox) {
        for (int i = 0; i < mMsgBoxes.Count; i++) {
            DlgMsgBox DlgMsgBoxiter = mMsgBoxes[i];
            if (DlgMsgBox.Depth < DlgMsgBoxiter.Depth) {
                DlgMsgBoxiter.Depth -= 1;
            }
        }
        DlgMsgBox.Depth = -1;
    }

    void AddDepth(DlgMsgBox DlgMsgBox) {
        // The new depth is one above the manager panel and every tracked box. With the panel at 10
        // and boxes at 11 and 12, the new box gets 13.
        int topDepth = _uiPanel.depth;
        for (int i = 0; i < mMsgBoxes.Count; i++) {
            DlgMsgBox DlgMsgBoxiter = mMsgBoxes[i];
            if (DlgMsgBoxiter.Depth > topDepth) {
                topDepth = DlgMsgBoxiter.Depth;
            }
        }

        DlgMsgBox.Depth = topDepth + 1;
    }

    void ReleasePos(DlgMsgBox.MsgBoxPos boxPos) {
        if (boxPos != null) {
            boxPos.IsInUse = false;
        }
    }

    DlgMsgBox.MsgBoxPos GetFreePos() {
        int minIndex = int.MaxValue;
        // A slot's Index always equals its position in the list, since each new slot takes the
        // list count, so minIndex can index the list directly.
        for (int i = 0; i < mMsgBoxPoses.Count; i++) {
            DlgMsgBox.MsgBoxPos boxPos = mMsgBoxPoses[i];
            if (!boxPos.IsInUse && boxPos.Index < minIndex) {
                minIndex = boxPos.Index;
            }
        }

        if (minIndex == int.MaxValue) {
            DlgMsgBox.MsgBoxPos boxPos = new DlgMsgBox.MsgBoxPos();
            boxPos.Index = mMsgBoxPoses.Count;

            int index = boxPos.Index < (MAX_POS - 1) ? boxPos.Index : (MAX_POS -1); //超过最大值时新增加的pos与最后一个pos重合
            // With an offset of (20, -20), slot 3 sits at (60, -60).
            boxPos.Pos = _posOffset * index;
            boxPos.IsInUse = true;
            mMsgBoxPoses.Add(boxPos);
            return boxPos;
        }

        mMsgBoxPoses[minIndex].IsInUse = true;
        return mMsgBoxPoses[minIndex];
    }

    public bool HaveRepeatMsg(string title, string desc)            //提示框是否重复
    { 	
	    bool bRepeat= false;  
	    List<DlgMsgBox> DlgMsgBoxes = mMsgBoxes;
	    for ( int i = 0; i < DlgMsgBoxes.Count; i++ )
	    {
		    // Checks the same fields PopupMsgBox compares, since Init sets DescStr and the label
		    // from the same text.
		    if (DlgMsgBoxes[i].TitleStr == title && DlgMsgBoxes[i].DescStr == desc)
		    {
			    bRepeat=true;		  	
		    }
	    }  
	
	    return bRepeat;  	
    }


    protected override void OnDestroy() {
        base.OnDestroy();
        mMsgBoxes = null;
        mMsgBoxPoses = null;
    }
}
