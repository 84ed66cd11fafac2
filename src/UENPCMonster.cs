/*
 * Sets up a monster NPC from its MONSTER_CONFIG and chooses its name colour. Init takes
 * ground-normal use and the base touch radius from the config, preferring the size in the
 * SourceTID config when that exists. It then clamps the strong factor into the config range,
 * shrinks the touch radius by that factor and starts loading the model. GetNameColor picks a
 * colour index from the dungeon type, camp mask, death state and level gap to the host player.
 */
using UnityEngine;
using BelraVex;


public class UENPCMonster : UENPC
{
	/// <summary>
	/// The base radius; UpdateTouchRadius always scales from this value, so repeated calls don't
	/// compound.
	/// </summary>
	private float mOrigTouchRadius = 1f;

	public UENPCMonster(UENPCMan manager)
	: base(manager)
	{
		ClassID = UEObject.OBJECT_CLASS.OCID_MONSTERNPC;
	}

	public void UpdateTouchRadius(float destStrongFact = 1f)
	{
		// Factors below 1 shrink the radius proportionally, e.g. size 2 with factor 0.5 gives 1;
		// factors of 1 or more keep the original size, so the radius never grows.
		if (destStrongFact < 1f)
		{
			TouchRadius = mOrigTouchRadius * destStrongFact;
		}
		else
		{
			TouchRadius = mOrigTouchRadius;
		}
	}

	// 初始化NPC数据
	public override bool Init(InfoNPC info)
	{
		if (!base.Init(info))
		{
			return false;
		}

		DATA_TYPE data_type;
		MonDataConf = UEGlobal.GetDataMan().GetData(TID, ID_SPACE.ID_SPACE_CONFIG, out data_type) as MONSTER_CONFIG;
		if (MonDataConf == null)
		{
			return false;
		}
		// May be null, in which case the radius stays at this NPC's own config size.
		MONSTER_CONFIG monSrcConf = UEGlobal.GetDataMan().GetData(SourceTID, ID_SPACE.ID_SPACE_CONFIG, out data_type) as MONSTER_CONFIG;

		UseGroundNormal = (MonDataConf.stand_mode == 0) ? true : false;
		mOrigTouchRadius = MonDataConf.size;
		if (monSrcConf != null)
		{
			mOrigTouchRadius = monSrcConf.size;
		}
		Level = info.level;
		// Clamped to [strong_min, strong_max], e.g. 0.3 with a range of 0.5 to 1.5 becomes 0.5,
		// which then halves the touch radius.
		mStrongFactor = Mathf.Clamp(info.strong_factor, MonDataConf.strong_min, MonDataConf.strong_max);
		SetDestStrongFactor(mStrongFactor, 0u);
		UpdateTouchRadius(mStrongFactor);

		// The config name and prefix are applied only when info.state shares no bit with this
		// mask; otherwise they are left untouched here.
		if ((info.state & 8796093022208ul) == 0ul)
		{
			NamePrefix = UEGlobal.GetDataMan().GetTextByID(MonDataConf.title_text_id);
			Name = MonDataConf.name;
		}

		BelraVex.LOADPRIORITY priority = BelraVex.LOADPRIORITY.HIGH;
		// 特殊怪物优先加载
		if (UEPreCacheMan.IsSpecialMonster((int)TID))
		{
			priority = BelraVex.LOADPRIORITY.HIGHEST;
		}
		string modelfn = UEGlobal.GetDataMan().GetPathByID(MonDataConf.file_model);
		LoadNPCModel(modelfn, priority, false);
		return true;
	}

	public override void Tick(uint deltime)
	{
		base.Tick(deltime);
	}

	// 是否可以TAB锁定
	public override bool CanSelectByTab()
	{
		// A config flag of zero blocks tab selection outright; any other value leaves the decision
		// to the base rule.
		if (MonDataConf != null && MonDataConf.can_select_by_tab == 0)
		{
			return false;
		}
		// 不能选中的NPC
		if (!base.CanSelectByTab())
		{
			return false;
		}
		return true;
	}

	// 获取NPC显示名字的颜色
	public override Color32 GetNameColor()
	{
		UEHostPlayer hostplayer = UEGlobal.GetHostPlayer();
		if (hostplayer == null)
		{
			return base.GetNameColor();
		}

		UEDungeon dungeon = UEGlobal.GetDungeon();
		if (dungeon != null && dungeon.GetDungeonType() == UEDungeon.DUNGEON_TYPE.BATTLE)
		{
			// The 32 bit is tested first, so a mask with both 32 and 16 set still gets the
			// other-player colour.
			if ((CampMask & 32u) != 0u)
			{
				return UEUtility.GetObjectNameColor((int)UEDef.OBJ_NAME_COLOR_TYPE.OBJ_NAME_COLOR_OTHER_PLAYER);
			}
			// An NPC without the 16 bit shows the other-camp colour; one with it falls through.
			if ((CampMask & 16u) == 0u)
			{
				return UEUtility.GetObjectNameColor((int)UEDef.OBJ_NAME_COLOR_TYPE.OBJ_NAME_COLOR_CAMP_OTHER);
			}
		}

		if (dungeon != null && dungeon.GetDungeonType() == UEDungeon.DUNGEON_TYPE.CHAOS_WAR)
		{
			return UEUtility.GetObjectNameColor((int)UEDef.OBJ_NAME_COLOR_TYPE.OBJ_NAME_COLOR_CAMP_OTHER);
		}

		int NameColorIndex = (int)UEDef.OBJ_NAME_COLOR_TYPE.OBJ_NAME_COLOR_SELF;
		// A dead NPC gets the death colour; a living one keeps the self colour unless the host
		// player has no battle camp.
		STATE_ID stateid = FSM.GetCurStateID();
		if (stateid == STATE_ID.STATE_DEAD)
		{
			NameColorIndex = (int)UEDef.OBJ_NAME_COLOR_TYPE.OBJ_NAME_COLOR_DEATH;
		}
		else
		{
			if (hostplayer.BattleCamp == UENetDef.BATTLE_CAMP.NONE)
			{
				if (MonDataConf != null && MonDataConf.name_color > 0)
				{
					// A positive config name_color overrides the level rule; otherwise the gap is
					// NPC level minus host level, e.g. 30 against 50 gives -20 and the HIGHLEVEL
					// index, while +20 or more gives LOWLEVEL.
					NameColorIndex = UEUtility.GetNPCTemplateNameColorIndex(MonDataConf.name_color);
				}
				else if (Level - hostplayer.Level <= -20)
				{
					NameColorIndex = (int)UEDef.OBJ_NAME_COLOR_TYPE.OBJ_NAME_COLOR_HIGHLEVEL;
				}
				else if (Level - hostplayer.Level >= 20)
				{
					NameColorIndex = (int)UEDef.OBJ_NAME_COLOR_TYPE.OBJ_NAME_COLOR_LOWLEVEL;
				}
				else
				{
					NameColorIndex = (int)UEDef.OBJ_NAME_COLOR_TYPE.OBJ_NAME_COLOR_SAMELEVEL;
				}
			}
		}
		return UEUtility.GetObjectNameColor(NameColorIndex);
	}
}
