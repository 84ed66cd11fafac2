/*
 * Lets the player pick, enter, delete or restore a character on the role-selection screen. OnInit
 * takes the role list from the login manager and drives a grid view whose cells display each role.
 * Selecting a cell passes the role's appearance to the login manager's demo player. Tick shows or
 * hides the three action buttons each frame from the selected role's status. Delete and restore go
 * through a confirmation box that returns the role id to a callback, which sends the request to
 * the server.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LANRAREL;
using LANRAREL.Rpcdata;

public class DlgSelectRole : DlgPanel
{
	public GameObject _tip;
	public DlgButton _enterGame;
	public DlgButton _deleteRole;
	public DlgButton BtnRestoreRole;
	public UILabel _roleDesc;
	public UISprite _roleName;
	public DlgGridView _gridView;

	/// <summary>
	/// Role list shared by all handlers; grid index i refers to mCharInfoMap[i].
	/// </summary>
	List<NetRoleInfo> mCharInfoMap;

	/// <summary>
	/// Set once the enter request is sent, so Tick never shows the enter button again.
	/// </summary>
	bool sentEnterGame = false;

	public DlgSelectRole()
	{
	}
	
	public override void  OnInit()
	{
		base.OnInit();

		if(UEGlobal.IsUseChannelSDK() && BackButton != null)
		{
			BackButton.Show(false);
		}
		if (_enterGame != null)
		{
			_enterGame.SetOnClickCallback(EnterGameBtnOnClick);
		}
		if (_deleteRole != null)
		{
			_deleteRole.SetOnClickCallback(DeleteRoleBtnOnClick);
		}
		if (BtnRestoreRole != null)
		{
			BtnRestoreRole.SetOnClickCallback(RestoreRoleOnClick);
		}

		mCharInfoMap = UELogin.Get().GetRoleInfos();

		if (_tip != null)
		{
			// The tip shows only when the account has no roles.
			_tip.SetActive(mCharInfoMap.Count == 0);	
		}


		_gridView.NotSelectIfIndexSame = true;
		_gridView.Init(3, OnCreateScrollItem, OnSelectScrollItem);
	}

	void DeleteRoleBtnOnClick()
	{
		if (_gridView != null)
		{
			// Only a selected index inside the list opens the confirmation.
			if (_gridView.CurSelectlIndex >= 0 && _gridView.CurSelectlIndex < mCharInfoMap.Count)
			{
				long roleID = mCharInfoMap[_gridView.CurSelectlIndex].id;
				// The role id travels as info1 so the callback can read it once the box closes.
				UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL,
				            UEGlobal.GetString("ROLE_DELETE_SURE"),
				            null,
				            DeleteRoleCallBack,
				            roleID,
				            null,
				            null,
				            false);
			}
		}
	}

	void DeleteRoleCallBack( DlgMsgBox.MB_BUTTON whickBtn, object info1 = null, object info2 = null, object info3 = null)
	{
		if( whickBtn == DlgMsgBox.MB_BUTTON.OK )
		{
			// Unboxing needs info1 to be a boxed long, which DeleteRoleBtnOnClick supplies.
			long roleID = (long)info1;
			UEC2SDlv.DeleteRole(roleID);
		}
	}

	void EnterGameBtnOnClick()
	{
		// A missing list or an out-of-range selection reports ROLE_NONE and sends nothing.
		if (mCharInfoMap == null || mCharInfoMap.Count <= _gridView.CurSelectlIndex || _gridView.CurSelectlIndex < 0)
		{
			UEGlobal.ShowNotify(
			    UEGlobal.GetString("ROLE_NONE"),
			    DlgTipMan.MessageType.ERROR 
			    );
			return;
		}

		UEGameRun game = UEGlobal.GetGameRun();
		if (game != null)
		{
			if (_enterGame != null)
			{
				// Hidden before sending so it can't be pressed twice; sentEnterGame keeps Tick
				// from showing it again.
				_enterGame.Hide();
			}

			game.SelRoleInfo = mCharInfoMap[_gridView.CurSelectlIndex];
			if( UEGlobal.IsUseChannelSDK() )
			{
				SDKMan.GetInstance().LoginRoleInfo(RoleInfoSendType.LOGIN,  game.SelRoleInfo.id, UEDataUtil.UnmarshalString(game.SelRoleInfo.name ), game.SelRoleInfo.level, game.SelRoleInfo.league_id);
			}
			// Saves the chosen role id in PlayerPrefs under "selectedRoleId".
			PlayerPrefs.SetString("selectedRoleId", game.SelRoleInfo.id.ToString() );

			UEC2SDlv.SelectRole( game.SelRoleInfo.id, UEPlatform.Platform.DefaultLine );
			sentEnterGame = true;
		}
	}

	public void UpdateView()
	{
		if (_gridView != null)
			_gridView.UpdateView();
	}

    protected override void  Tick()
    {
    	base.Tick();
        bool enterEnable = false;
        bool deleteEnable = false;
        DlgSelectRoleCell cell = _gridView != null ? (_gridView.GetSelectedCell() as DlgSelectRoleCell) : null;
        if (cell != null && cell.RoleInfo != null)
        {
            // Only a role in normal status can be entered, and only one in deleting status can be
            // restored.
            enterEnable = UELogin.RoleStatus.IsStatusNormal(cell.RoleInfo.status);
            deleteEnable = UELogin.RoleStatus.IsStatusDeleting(cell.RoleInfo.status);
        }
         
        if (_enterGame != null && _enterGame.IsShow() != enterEnable && !sentEnterGame)
            _enterGame.Show(enterEnable);

        // The delete button follows enterEnable, so it shows only for a normal-status role.
        if (_deleteRole != null && _deleteRole.IsShow() != enterEnable)
            _deleteRole.Show(enterEnable);

        if (BtnRestoreRole != null && BtnRestoreRole.IsShow() != deleteEnable)
            BtnRestoreRole.Show(deleteEnable);
    }

    public void SelectRole(long roleId)
    {
        int index = -1;
        // A role id of zero or below falls back to the first role's id.
        if (roleId <= 0 && mCharInfoMap != null && mCharInfoMap.Count > 0
             && mCharInfoMap[0] != null)
        {
            roleId = mCharInfoMap[0].id;
        }

        if ( roleId > 0 && mCharInfoMap != null )
        {
            // Tries in order: the requested role if it is normal, then the first normal role, then
            // the first role being deleted. Example: roles [A deleting, B normal] with roleId 0
            // use A's id, skip A as not normal and select index 1.
            for (int i = 0; i < mCharInfoMap.Count; ++i)
            {
                if (mCharInfoMap[i].id == roleId &&
                    UELogin.RoleStatus.IsStatusNormal(mCharInfoMap[i].status))
                {
                    index = i;
                    break;
                }
            }

            if (index < 0)
            {
                for (int i = 0; i < mCharInfoMap.Count; ++i)
                {
                    if (UELogin.RoleStatus.IsStatusNormal(mCharInfoMap[i].status))
                    {
                        index = i;
                        break;
                    }
                }
            }

            if (index < 0)
            {
                for (int i = 0; i < mCharInfoMap.Count; ++i)
                {
                    if (UELogin.RoleStatus.IsStatusDeleting(mCharInfoMap[i].status))
                    {
                        index = i;
                        break;
                    }
                }
            }
        }

        // If no role matches, -1 is passed on to the grid.
        SelectIndex(index);
    }

    void SelectIndex(int index)
    {
        if (_gridView != null)
            _gridView.ForceSelectCell(index);
    }

    public void OnCreateScrollItem(DlgGridCell item, int index)
    {
        DlgSelectRoleCell cell = item as DlgSelectRoleCell;
        // Grid cells beyond the list get null, which Init turns into an empty slot.
        if (index < mCharInfoMap.Count)
        {
	        cell.Init(mCharInfoMap[index]);
        }
        else
        {
	        cell.Init(null);
        }
    }

    public void OnSelectScrollItem(DlgGridCell item, int index)
    {
        DlgSelectRoleCell cell = item as DlgSelectRoleCell;
        if (cell != null)
        {
        	if (_roleName != null)
            _roleName.spriteName = cell.GetProfNameSprite(true);
            if (cell.RoleInfo != null)
            {
                DemoPlayerInfo demoInfo = new DemoPlayerInfo();
                demoInfo.pid = cell.RoleInfo.id;
                demoInfo.gender = cell.RoleInfo.gender;
                demoInfo.profession = cell.RoleInfo.prof;
                demoInfo.skinId = cell.RoleInfo.skin_id;
                // A role with no weapon is shown with weapon id 0.
                demoInfo.weaponId = (uint)(cell.RoleInfo.weapon != null ? cell.RoleInfo.weapon.id : 0);
                demoInfo.effectLvl = cell.RoleInfo.effect_level;
	            UELogin.Get().OnSelectDemoPlayer(index, demoInfo);
            }
        }
    }

    protected override void BackButtonOnClick()
    {
        base.BackButtonOnClick();
        UEGlobal.BackToLogin();
    }

    public void RestoreRoleOnClick()
    {
        if (_gridView == null)
            return;

        DlgSelectRoleCell cell = _gridView.GetSelectedCell() as DlgSelectRoleCell;
        if (cell == null || cell.RoleInfo == null)
            return;

        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL,
                             UEGlobal.GetString("ROLE_UNDO_DELETE_SURE"),
                             null,
                             UndoRestoreRoleCallBack,
                             cell.RoleInfo.id,
                             null,
                             null,
                             false);
    }

    void UndoRestoreRoleCallBack(DlgMsgBox.MB_BUTTON whickBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whickBtn == DlgMsgBox.MB_BUTTON.OK )
        {
            long roleID = (long)info1;
            UEC2SDlv.UndoDeleteRole(roleID);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Drops the list reference when the panel is destroyed.
        mCharInfoMap = null;
    }
    
}
