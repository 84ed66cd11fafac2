/*
 * Converts the server open stamp and the host role's creation stamp to DateTime through the game's
 * server-time conversion. Both methods return default(DateTime) when the host role's info or the
 * game object is missing.
 */
using System;
using LANRAREL;
using LANRAREL.Rpcdata;
using UnityEngine;

public class UEWelfareUtil
{
    public static DateTime GetServerOpenDateTime()
    {
        DateTime serverOpenTime = new DateTime();
        NetRoleInfo netRoleInfo = UELogin.Get().GetRoleInfo(UEGlobal.GetHostPlayerID());
        if (netRoleInfo != null && UEGlobal.GetGame() != null)
        {
            // The role info is only checked for presence here; the open stamp itself comes from
            // the game object.
            serverOpenTime = UEGlobal.GetGame().GetServDateTime(UEGlobal.GetGame().GetServOpenStampTime());
        }
        return serverOpenTime;
    }

    public static DateTime GetRoleCreateDateTime()
    {
        DateTime roleCreateTime = new DateTime();
        NetRoleInfo netRoleInfo = UELogin.Get().GetRoleInfo(UEGlobal.GetHostPlayerID());
        if (netRoleInfo != null && UEGlobal.GetGame() != null)
        {
            roleCreateTime = UEGlobal.GetGame().GetServDateTime(netRoleInfo.create_time);
        }
        return roleCreateTime;
    }
}
