/*
 * Handles the server's replies for league activities. Each static handler casts the incoming
 * protocol to its reply type. It then either reports a failed return code or passes the decoded
 * fields to the league activity manager from UEGlobal. None of them runs until
 * RegisterLeagueActivity has bound them to their protocol ids on a ProtocolHandler, and every path
 * returns 0.
 */
using LANRAREL;
using UnityEngine;

public class UEPrtclLeagueActivity
{
	public UEPrtclLeagueActivity()
	{
	}

	private static int On_Protocol_SetLeagueActivity_Re(Protocol protocol)
	{
		SetLeagueActivity_Re setLeagueActivity_Re = protocol as SetLeagueActivity_Re;
		if (setLeagueActivity_Re != null)
		{
			// Only a failing retcode has an effect, raising a net-error notice. A successful
			// reply, or a protocol of another type whose `as` cast gives null, falls through to
			// return 0.
			NET_ERROR netError = (NET_ERROR)setLeagueActivity_Re.retcode;
			if (netError != NET_ERROR.ERR_SUCCESS)
			{
				UEGlobal.NotifyNetError(netError, false);
				return 0;
			}
		}
		return 0;
	}

	private static int On_Protocol_GetLeagueActivity_Re(Protocol protocol)
	{
		GetLeagueActivity_Re getLeagueActivity_Re = protocol as GetLeagueActivity_Re;
		if (UEGlobal.GetLeagueActivityMan() != null)
		{
			// Any positive open_state counts as open, and 0 or below counts as closed. The three
			// position fields become one Vector3, and the line and map ids are narrowed to int
			// before being handed to the manager.
			bool isOpen = getLeagueActivity_Re.open_state > 0;
			UEGlobal.GetLeagueActivityMan().OnGetLeagueActivityRe((UELeagueActivityMan.LeagueActivityType)getLeagueActivity_Re.activity_type, isOpen, (int)getLeagueActivity_Re.line_id, (int)getLeagueActivity_Re.map_id, new Vector3(getLeagueActivity_Re.pos_x, getLeagueActivity_Re.pos_y, getLeagueActivity_Re.pos_z));
		}
		return 0;
	}

	private static int On_Protocol_GetLeagueActivityCfg_Re(Protocol protocol)
	{
		GetLeagueActivityCfg_Re getLeagueActivityCfg_Re = protocol as GetLeagueActivityCfg_Re;
		if (UEGlobal.GetLeagueActivityMan() != null)
		{
			UEGlobal.GetLeagueActivityMan().OnGetLeagueActivityConfigRe(getLeagueActivityCfg_Re);
		}
		return 0;
	}

	private static int On_Protocol_GetLeagueWarMapList_Re(Protocol protocol)
	{
		GetLeagueWarMapList_Re getLeagueWarMapList_Re = protocol as GetLeagueWarMapList_Re;
		if (UEGlobal.GetLeagueActivityMan() != null)
		{
			UEGlobal.GetLeagueActivityMan().OnGetLeagueWarMapList_Re(getLeagueWarMapList_Re);
		}
		return 0;
	}

	public static void RegisterLeagueActivity(ProtocolHandler handler)
	{
		if (handler == null)
		{
			return;
		}
		handler.RegisterHandler(979, new HandlerStub(new PrtclHandler(UEPrtclLeagueActivity.On_Protocol_SetLeagueActivity_Re), 2));
		handler.RegisterHandler(981, new HandlerStub(new PrtclHandler(UEPrtclLeagueActivity.On_Protocol_GetLeagueActivity_Re), 2));
		handler.RegisterHandler(985, new HandlerStub(new PrtclHandler(UEPrtclLeagueActivity.On_Protocol_GetLeagueActivityCfg_Re), 2));
		handler.RegisterHandler(987, new HandlerStub(new PrtclHandler(UEPrtclLeagueActivity.On_Protocol_GetLeagueWarMapList_Re), 2));
	}
}
