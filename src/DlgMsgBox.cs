/*
 * A message box dialog kept by DlgMsgBoxManager. Init stores the title, text, a result callback
 * and up to three opaque info values, then ChangeStyle shows the button set for the chosen style.
 * OK, Yes and the centered OK all report MB_BUTTON.OK, while Cancel and No report CANCLE. In
 * either case the callback runs before Close, and Close tells the manager to release this box's
 * depth and position. Clicking the background asks the manager to raise the box to the top.
 */
using System;
using UnityEngine;

public class DlgMsgBox : DlgPanel {
    public enum MB_BUTTON : int {
        CANCLE = 0,
        OK,
    }

    public enum MB_STYLE : int {
        OK = 0,
        OK_CANCEL,
        YES_NO,
    }

    /// <summary>
    /// The three info values given to Init are handed back unchanged, together with the button that
    /// was pressed.
    /// </summary>
    public delegate void DelegateMsgBox(MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null);

    /// <summary>
    /// A screen slot owned by the manager. Index is its place in the manager's list, and IsInUse
    /// marks it as taken.
    /// </summary>
    public class MsgBoxPos {
        public int Index;
        public Vector2 Pos;
        public bool IsInUse;
    }

    public UILabel _title;
    public UILabel _text;
    public DlgButton _btnOK;
    public DlgButton _btnCancel;
    public DlgButton _btnOKCenter;
    public DlgButton _btnYes;
    public DlgButton _btnNo;
    public DlgButton _btnBackground;

    public string TitleStr;
    public string DescStr;

    private DelegateMsgBox _msgBoxCallback;
    private object _info1;
    private object _info2;
    private object _info3;

    private DlgMsgBoxManager _msgBoxManager;
    public UIPanel _uiPanel = null;
    public MsgBoxPos _boxPos;

    /// <summary>
    /// Reads and writes the depth of this object's UIPanel, which is looked up once and cached.
    /// With no UIPanel, the getter returns -1 and the setter does nothing.
    /// </summary>
    public int Depth {
        get {
            if (_uiPanel == null) {
                _uiPanel = GetComponent<UIPanel>();
            }

            if (_uiPanel == null) {
                return -1;
            }

            return _uiPanel.depth;
        }
        set {
            if (_uiPanel == null) {
                _uiPanel = GetComponent<UIPanel>();
            }

            if (_uiPanel == null) {
                return;
            }

            _uiPanel.depth = value;
        }
    }

    public override void OnInit() {
        base.OnInit();

        _btnOK.SetOnClickCallback(OnClickOK);
        _btnCancel.SetOnClickCallback(OnClickCancel);
        _btnYes.SetOnClickCallback(OnClickOK);
        _btnNo.SetOnClickCallback(OnClickCancel);
        _btnOKCenter.SetOnClickCallback(OnClickOK);
        if (_btnBackground != null) {
            _btnBackground.SetOnClickCallback(OnClickBackground);
        }
    }

    public void Init(DlgMsgBoxManager msgBoxManager, string title, string text, MB_STYLE style, bool btnPosChange, DelegateMsgBox msgBoxCallback, 
        object info1 = null, object info2 = null, object info3 = null) {
        Init(this);

        _msgBoxManager = msgBoxManager;
        _title.text = title;
        _text.text = text;
        // TitleStr and DescStr keep the strings for the manager's duplicate checks.
        TitleStr = title;
        DescStr = text;
        _msgBoxCallback = msgBoxCallback;
        _info1 = info1;
        _info2 = info2;
        _info3 = info3;

        ChangeStyle(style, btnPosChange);
    }

    void ChangeStyle(MB_STYLE style, bool btnPosChange) {
        // All five buttons are hidden first so that only the set for the style stays visible; an
        // unknown style leaves none shown.
        _btnOK.Show(false);
        _btnCancel.Show(false);
        _btnOKCenter.Show(false);
        _btnYes.Show(false);
        _btnNo.Show(false);

        switch (style) {
            case MB_STYLE.OK:
                _btnOKCenter.Show(true);
                break;

            case MB_STYLE.OK_CANCEL:
                _btnOK.Show(true);
                _btnCancel.Show(true);
                break;

            case MB_STYLE.YES_NO:
                _btnYes.Show(true);
                _btnNo.Show(true);
                break;
        }

        // Swaps the screen positions of OK with Cancel and of Yes with No. OK-style boxes use the
        // centered button and are not affected.
        if (btnPosChange) {
            UEMonoTools.ExchangePosition(_btnCancel.gameObject, _btnOK.gameObject);
            UEMonoTools.ExchangePosition(_btnNo.gameObject, _btnYes.gameObject);
        }
    }

    void OnClickOK() {
        // The callback runs before Close, so the box is still in the manager's list while it runs.
        if (_msgBoxCallback != null) {
            _msgBoxCallback(MB_BUTTON.OK, _info1, _info2, _info3);
        }
        Close();
    }

    void OnClickCancel() {
        if (_msgBoxCallback != null) {
            _msgBoxCallback(MB_BUTTON.CANCLE, _info1, _info2, _info3);
        }
        Close();
    }

    void OnClickBackground() {
        _msgBoxManager.SetMsgBoxOnTop(this);
    }

    public void SetPos(MsgBoxPos boxPos) { 
        _boxPos = boxPos;
        transform.localPosition = _boxPos.Pos;
    }

    public void SetParent(GameObject parent) {
        transform.parent = parent.transform;
    }

    public override void Close() {
        base.Close();
        _msgBoxManager.Remove(this);
    }

    public override void ResetLayer() {
        // Takes the manager's layer when the manager dialog is open, so boxes sit on the same
        // layer as it.
        DlgMsgBoxManager msgBoxManager = UEGlobal.GetUIMan().GetDialog<DlgMsgBoxManager>();
        if (msgBoxManager != null) {
            SetLayer(msgBoxManager.GetLayer());
            return;
        }
        base.ResetLayer();
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        _msgBoxCallback = null;
    }
}
