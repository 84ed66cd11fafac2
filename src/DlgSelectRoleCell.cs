/*
 * One grid cell of the role-selection screen: it shows a role's level, profession and deletion
 * countdown, or an empty slot. Init switches groups of objects for empty, filled and deleting
 * cells and starts a counter that refreshes the countdown each period. Clicking an empty cell
 * switches login to role creation, and clicking a filled one selects it in the parent grid.
 */
using System;
using UnityEngine;
using LANRAREL;
using LANRAREL.Rpcdata;

public class DlgSelectRoleCell : DlgCreateRoleCell
{
    /// <summary>
    /// Seven days in seconds (604800), the wait between a delete request and final removal.
    /// </summary>
    public const int ROLE_DELETE_TIME = 60 * 60 * 24 * 7;

    public sbyte Status;
    public long ID;

	public UILabel _lv;
	public UILabel _deleteTime;
	public GameObject[] _noRoleObjs;            //gameobjects visible if no role
	public GameObject[] _roleObjs;              //gameobjects visible if has role
	public GameObject[] _recoverObjs;            //gameobjects visible if deleting

    public NetRoleInfo RoleInfo;
    private UECounter mCntUpdateTime = new UECounter();

	public void Init(NetRoleInfo roleInfo)
	{
	    RoleInfo = roleInfo;

	    if (_noRoleObjs != null)
        {
            for(int i = 0; i < _noRoleObjs.Length; ++i )
            {
                if (_noRoleObjs[i] != null)
                {
                    _noRoleObjs[i].SetActive(roleInfo == null);
                }
            }
        }

	    if (_roleObjs != null)
        {
            for(int i = 0; i < _roleObjs.Length; ++i )
            {
                if (_roleObjs[i] != null)
                {
                    _roleObjs[i].SetActive(roleInfo != null);
                }
            }
        }

		if (roleInfo != null)
	    {
	        Status = roleInfo.status;
			ID = roleInfo.id;

			// The name label is written only when rename_time is above zero.
			if( _roleName != null && roleInfo.rename_time > 0 )
				_roleName.text = roleInfo.name.getString( "UNICODE" );

			if( _lv != null )
				_lv.text = roleInfo.level.ToString();

            SetProf(roleInfo.prof, roleInfo.gender);

	        // Unlike the other two arrays, _recoverObjs is not null-checked here, so it must be
	        // assigned for any cell given a role.
	        for (int i = 0; i < _recoverObjs.Length; ++i)
	        {
	            if (_recoverObjs[i] != null)
	            {
	                _recoverObjs[i].SetActive(!IsStatusNormal());
	            }
	        }

            // Refreshes the countdown once every 1000 units of game tick time, and right away
            // after Init.
            mCntUpdateTime.period = 1000;
            mCntUpdateTime.Reset();
            UpdateDeleteTime();
        }
	}

    private void UpdateDeleteTime()
    {
        if (_deleteTime == null || RoleInfo == null)
            return;

        // The countdown shows only for a role being deleted with time left; it is hidden at zero.
        if (!UELogin.RoleStatus.IsStatusDeleting(RoleInfo.status))
        {
            _deleteTime.gameObject.SetActive(false);
            return;
        }

        int deleteRemainTime = GetDeleteRemainTime(RoleInfo.delete_time);
        if (deleteRemainTime > 0)
        {
            _deleteTime.gameObject.SetActive(true);
            _deleteTime.text = UIUtility.FormatCounterTime(deleteRemainTime);
        }
        else
        {
            _deleteTime.gameObject.SetActive(false);
        }
    }

    protected override void Tick()
    {
        base.Tick();

        mCntUpdateTime.IncCounter(UEGlobal.GetGame().TickTime);
        if (mCntUpdateTime.IsFull())
        {
            UpdateDeleteTime();
            mCntUpdateTime.Reset();
        }
    }

    public int GetDeleteRemainTime(int deleteTime)
    {
        // Remaining seconds equal the delete timestamp plus seven days minus server time, floored
        // at 0; e.g. deleteTime 1000 at server time 601000 gives 1000 + 604800 - 601000 = 4800.
        int remainTime = deleteTime + ROLE_DELETE_TIME - UEGlobal.GetGame().GetCurServStampTime();
        return remainTime > 0 ? remainTime : 0;
    }

    public bool IsStatusNormal()
    {
        // Needs a non-null RoleInfo, so it may only be called on a filled cell.
        if (UELogin.RoleStatus.IsStatusNormal(RoleInfo.status))
        {
            return true;
        }

        return false;
    }

	public override void OnClickCell()
    {
        if (RoleInfo == null)
        {
            // An empty slot starts role creation instead of selecting.
            UELogin.Get().SetLoginState(UELogin.LoginState.CREATE);
        }
        else
        {
            ParentView.SelectCell(Index);
        }
	}
}
