/*
 * Sets up a server NPC, using NPC_CONFIG for its names, model and selectability and a
 * MONSTER_CONFIG for its size and stand mode. The monster config comes from the NPC config's
 * id_src_monster, with the default id in the special-id config as a fallback. Init fails if either
 * lookup chain ends empty.
 */
using UnityEngine;
using BelraVex;


public class UENPCServer : UENPC
{
	public UENPCServer(UENPCMan manager)
	: base(manager)
	{
		ClassID = UEObject.OBJECT_CLASS.OCID_SERVNPC;
	}

	// 策划配置
	public NPC_CONFIG NPCDataConf
	{
		get;
		private set;
	}

	// 初始化NPC数据
	public override bool Init(InfoNPC info)
	{
		if (!base.Init(info))
		{
			return false;
		}

		DATA_TYPE data_type;
		NPCDataConf = UEGlobal.GetDataMan().GetData(info.tid, ID_SPACE.ID_SPACE_CONFIG, out data_type) as NPC_CONFIG;
		if (NPCDataConf == null)
		{
			return false;
		}
		// 引用MONSTER_CONFIG
		MonDataConf = UEGlobal.GetDataMan().GetData(NPCDataConf.id_src_monster, ID_SPACE.ID_SPACE_CONFIG, out data_type) as MONSTER_CONFIG;
		if (MonDataConf == null)
		{
			// 用默认monster
			SPECIAL_ID_CONFIG conf = UEDataUtil.GetSpecialIDConfig();
			// Init returns false without logging when the special-id config is missing; it logs
			// both ids only when the default monster is missing as well.
			if (conf == null)
			{
				return false;
			}
			MonDataConf = UEGlobal.GetDataMan().GetData(conf.npc_monster_id_default, ID_SPACE.ID_SPACE_CONFIG, out data_type) as MONSTER_CONFIG;
			if (MonDataConf == null)
			{
				UELogMan.LogError(string.Format("UENPCServer.Init error, no reffered monster data: {0}, {1}", NPCDataConf.id_src_monster, conf.npc_monster_id_default), BelraVex.LoggerFile.LF_DEFAULT);
				return false;
			}
		}

		UseGroundNormal = (MonDataConf.stand_mode == 0) ? true : false;
		// Unlike the monster NPC, the radius is the config size with no strong-factor scaling.
		TouchRadius = MonDataConf.size;
		Level = info.level;
		if ((info.state & 8796093022208ul) == 0ul)
		{
			NamePrefix = UEGlobal.GetDataMan().GetTextByID(NPCDataConf.name_prefix_text_id);
			NamePostfix = UEGlobal.GetDataMan().GetTextByID(NPCDataConf.name_surfix_text_id);
			Name = NPCDataConf.name;
		}
		string modelfn = UEGlobal.GetDataMan().GetPathByID(NPCDataConf.file_model);
		LoadNPCModel(modelfn, BelraVex.LOADPRIORITY.HIGH, false);
		return true;
	}

	public override bool CanSelect()
	{
		if (NPCDataConf == null)
		{
			return false;
		}

		// Selectable only when the config allows it and the NPC holds neither of the two state
		// bits.
		return NPCDataConf.can_selected > 0
			&& !DoHaveState(2251799813685248ul)
			&& !DoHaveState(17179869184ul);
	}
}
