/*
 * A reusable message box with three button layouts that reports clicks through a callback supplied
 * by the caller. Init sets the texts, stores the callback and up to three opaque info objects, and
 * picks the visible buttons. When info1 is a string array, Init also swaps in an animated emotion
 * sprite. Each click invokes the callback with MB_BUTTON.OK or MB_BUTTON.CANCLE plus the stored
 * info objects, then hides the box so it can be reused. OnInit wires the buttons, so clicks reach
 * the handlers only after it has run.
 */
using UnityEngine;
using System;

public class DlgUpdateMsgBox : DlgChild
{
    public enum MB_STYLE
    {
        OK,
        OK_CANCEL,
        YES_NO,
    }
    public enum MB_BUTTON
    {
        CANCLE,
        OK,
    }
    /// <summary>
    /// Placement slot for a box; SetPos reads only Pos from it and keeps the reference in _boxPos.
    /// </summary>
    public class MsgBoxPos
    {
        public int Index;
        public Vector2 Pos;
        public bool IsInUse;
    }
    public delegate void DelegateMsgBox(MB_BUTTON whickBtn, object info1 = null, object info2 = null, object info3 = null);
	public UILabel _title;
	public UILabel _text;
	public DlgButton _btnOK;
	public DlgButton _btnCancel;
    public DlgButton _btnOKCenter;
    public DlgButton _btnYes;
	public DlgButton _btnNo;
    public UISprite _sprite;
    public UISprite _reflectsprite;
	private DlgUpdateMsgBox.DelegateMsgBox _msgBoxCallback; // callback
    private object _info1 = null;
    private object _info2 = null;
    private object _info3 = null;
    public UIPanel _uiPanel;
    public MsgBoxPos _boxPos = null;

	
	/// <summary>
	/// Lazily fetches the UIPanel on first use; without one the getter returns -1 and the setter
	/// does nothing.
	/// </summary>
	public int Depth
	{
		get
		{
			if (_uiPanel == null)
			{
				_uiPanel = base.GetComponent<UIPanel>();
			}
			if (_uiPanel == null)
				return -1;
			return _uiPanel.depth;
		}
		set
		{
			if (_uiPanel == null)
			{
				_uiPanel = base.GetComponent<UIPanel>();
			}
			if (_uiPanel == null)
				return;

			_uiPanel.depth = value;
		}
	}

    public override void OnInit()
    {
        base.OnInit();

        if (null != _btnOK)
        {
            _btnOK.SetOnClickCallback(OnClickOK);
        }
        if (null != _btnCancel)
        {
            _btnCancel.SetOnClickCallback(OnClickCancel);
        }
        // Yes and OK-center share OnClickOK and No shares OnClickCancel, so callers only ever see
        // two outcomes.
        if (null != _btnYes)
        {
            _btnYes.SetOnClickCallback(OnClickOK);
        }
        if (null != _btnNo)
        {
            _btnNo.SetOnClickCallback(OnClickCancel);
        }
        if(null != _btnOKCenter)
        {
            _btnOKCenter.SetOnClickCallback(OnClickOK);
        }
    }
	
	public void Init(string title, string text, 
                    MB_STYLE style, bool btnPosChange,
                    DlgUpdateMsgBox.DelegateMsgBox msgBoxCallback, object info1 = null, object info2 = null, object info3 = null)
	{
		base.Init();
		
		_title.text = title;
        _text.text = text;
		_msgBoxCallback = msgBoxCallback;
        _info1 = info1;
        _info2 = info2;
        _info3 = info3;
        ChangeStyle(style, btnPosChange);
		// info1 doubles as the emotion sprite list: the first entry is the sprite shown, and the
		// whole array feeds UIChangeSpriteAnim. Any other type leaves the sprites as they are.
		string[] emotion = _info1 as string[];
        ChangeEmotion(emotion);
	}
	
	private void ChangeEmotion(string[] emotion)
	{
		if(emotion ==  null || emotion.Length < 1)
		{
			return;
		}

		// Skipped when the sprite already shows emotion[0], so calling Init again with the same
		// set does not restart the animation.
		if(null != _sprite && _sprite.spriteName != emotion[0])
		{
			_sprite.spriteName = emotion[0];
			UIChangeSpriteAnim uiChangeSpriteAnim = _sprite.GetComponent<UIChangeSpriteAnim>();
			if(null != uiChangeSpriteAnim)
			{
				uiChangeSpriteAnim._animSpriteNames = emotion;
				uiChangeSpriteAnim.Reset();
			}
		}
		if(null != _reflectsprite && _reflectsprite.spriteName != emotion[0])
		{
			_reflectsprite.spriteName = emotion[0];
			UIChangeSpriteAnim uiChangeSpriteAnim = _reflectsprite.GetComponent<UIChangeSpriteAnim>();
			if(null != uiChangeSpriteAnim)
			{
				uiChangeSpriteAnim._animSpriteNames = emotion;
				uiChangeSpriteAnim.Reset();
			}
		}
	}

	private void ChangeStyle(DlgUpdateMsgBox.MB_STYLE style, bool btnPosChange)
	{
        // All five buttons are hidden first, so buttons from a previous style never linger when
        // the box is reused.
        _btnOK.Show(false);
        _btnCancel.Show(false);
        _btnOKCenter.Show(false);
        _btnYes.Show(false);
        _btnNo.Show(false);

		switch (style)
		{
			case MB_STYLE.OK:
				{
                    _btnOKCenter.Show(true);
				}
				break;
			case MB_STYLE.OK_CANCEL:
				{
                    _btnOK.Show(true);
                    _btnCancel.Show(true);
				}
				break;
			case MB_STYLE.YES_NO:
				{
                    _btnYes.Show(true);
                    _btnNo.Show(true);
				}
				break;
		}
        if(btnPosChange)
        {
            // Both pairs are swapped whatever the style; each swap starts from the current
            // positions, so two calls with true put the buttons back.
            UEMonoTools.ExchangePosition(_btnCancel.gameObject, _btnOK.gameObject);
            UEMonoTools.ExchangePosition(_btnNo.gameObject, _btnYes.gameObject);
        }
	}
	
	//clicked yes
	private void OnClickOK()
	{
        if (_msgBoxCallback != null)
        {
            // The callback is invoked before the box hides itself.
            _msgBoxCallback.Invoke(MB_BUTTON.OK, _info1, _info2, _info3);
        }
		
		//clean it.
		Close();
	}
	
	// clicked no
	private void OnClickCancel()
	{
        if (_msgBoxCallback != null)
        {
			
            _msgBoxCallback.Invoke(MB_BUTTON.CANCLE, _info1, _info2, _info3);
        }
		Close();
    }

	//clicked bg
	private void OnClickBackground()
	{
	}

    public void SetPos(MsgBoxPos boxPos)
    {
        _boxPos = boxPos;

        this.transform.localPosition = _boxPos.Pos;
    }

    public void SetParent(GameObject parent)
    {
        this.transform.parent = parent.transform;
    }
	
	public override void Close()
	{
		Hide();
	}
}
