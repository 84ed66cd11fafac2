/// <summary>
/// Static handlers for server commands about ground items and mine nodes. Each handler casts the
/// incoming command to its concrete type and passes the command's fields either to the matter
/// manager or to one looked-up mine. RegistGSCmdMatter binds the handlers to their command ids, so
/// it has to run before these commands can reach them.
/// </summary>
public class UEGSCmdMatter
{
	// 物品信息列表
	public static int On_GSCmd_MATTER_INFO_LIST(UEGSCmd gsCmd)
	{
		UEGSS2CMatterInfoList matterInfoList = gsCmd as UEGSS2CMatterInfoList;
		UEMatterMan matterMan = UEGlobal.GetMatterMan();
		if (matterMan != null)
		{
			// Each list entry goes through MatterEnter without the extra true flag that the
			// enter-world handler passes. An empty list adds nothing.
			for (int i = 0; i < matterInfoList.infoList.Length; i++)
			{
				matterMan.MatterEnter(matterInfoList.infoList[i]);
			}
		}

		return 0;
	}

	// 地面物品入界面
	public static int On_GSCmd_MATTER_ENTER_WORLD(UEGSCmd gsCmd)
	{
		UEGSS2CMatterEnterWorld enterWold = gsCmd as UEGSS2CMatterEnterWorld;
		UEMatterMan matterMan = UEGlobal.GetMatterMan();
		if (matterMan != null)
		{
			matterMan.MatterEnter(enterWold.matterInfo, true);
		}

		return 0;
	}

	// 物品拾起
	public static int On_GSCmd_MATTER_PICKUP(UEGSCmd gsCmd)
	{
		UEGSS2CMatterPickup pickUp = gsCmd as UEGSS2CMatterPickup;
		UEMatterMan matterMan = UEGlobal.GetMatterMan();
		if (matterMan != null)
		{
			matterMan.MatterPickup(pickUp.idMatter, pickUp.idPlayer);
		}

		return 0;
	}

	// 矿物采集通知
	public static int On_GSCmd_MINE_STATUS_NOTIFY(UEGSCmd gsCmd)
	{
		UEGSS2CMineStatusNotify notify = gsCmd as UEGSS2CMineStatusNotify;
		UEMatter matter = UEGlobal.GetMatter(notify.mid);
		// 没有拿到物件或者不是矿物(非法或者没有正确初始化)
		if (null == matter || false == matter.IsMine())
			return 0;

        // IsMine alone does not guarantee the subtype, so the cast is checked again. Status and
        // gatherer are updated only when both checks hold.
        UEMatterMine mine = matter as UEMatterMine;
        if(null != mine)
		{
            // The raw status number is cast straight to MINE_STATUS, so it has to match that
            // enum's values.
            mine.Status = (UEMatterMine.MINE_STATUS)notify.status;
            mine.GatheringPlayer = notify.pid;
        }
        return 0;
	}

	// 注册地面物品相关协议处理函数
	public static void RegistGSCmdMatter(UEGSCmdHandler handler)
	{
		if (null == handler)
			return;
		handler.RegisterCmdHandler((int)LANRAREL.GS_CMD.GS_S2C_MATTER_INFO_LIST, On_GSCmd_MATTER_INFO_LIST);
		handler.RegisterCmdHandler((int)LANRAREL.GS_CMD.GS_S2C_MATTER_ENTER_WORLD, On_GSCmd_MATTER_ENTER_WORLD);
		handler.RegisterCmdHandler((int)LANRAREL.GS_CMD.GS_S2C_MATTER_PICKUP, On_GSCmd_MATTER_PICKUP);
		handler.RegisterCmdHandler((int)LANRAREL.GS_CMD.GS_S2C_MINE_STATUS_NOTIFY, On_GSCmd_MINE_STATUS_NOTIFY);
	}

}
