/*
 * Loads fixed-layout binary configuration records into public fields. Each class derives from
 * DATA_CONFIG and overrides load_data, which pulls values off a BinaryReader in a fixed sequence,
 * and nested helper types read their own sub-blocks from the same reader. The stream has no keys
 * or tags, so a record's layout is exactly the order of the reads. The fixed array sizes set by
 * the field initializers decide how many entries are consumed. Class-typed array slots are
 * allocated during loading, while struct-typed slots are written in place, and the reader advances
 * by exactly what the reads consume.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Holds movement, circling, collision, timer, arrival, lifetime and limit settings for one
/// sub-object record, all set from the stream by load_data below.
/// </summary>
public class SUBOBJ_CONFIG : DATA_CONFIG
{
	public int move_target_type = 0;

	public int move_type = 0;

	public int move_perform_type = 0;

	public float init_speed = 0f;

	public float acceleration = 0f;

	public float min_speed = 0f;

	public float max_speed = 0f;

	public float stop_distance = 0f;

	public int behavier_when_stop = 0;

	public float back_delay = 0f;

	public float circle_angular_speed = 0f;

	public float circle_init_radius = 0f;

	public float circle_radius_inc_speed = 0f;

	public float circle_max_radius = 0f;

	public float circlr_min_radius = 0f;

	public int trigger_process_target = 0;

	public bool circle_clockwise = false;

	public int collide_process_target = 0;

	public int collide_trigger_porcess_id = 0;

	public float collide_radius = 0f;

	public int collide_trigger_type = 0;

	public int collide_trigger_interval = 0;

	public int timer_process_target = 0;

	public int timer_trigger_process_id = 0;

	public int timer_trigger_init_delay = 0;

	public int timer_trigger_loop_interval = 0;

	public int arrive_dst_process_target = 0;

	public int arrive_dest_trigger_process_id = 0;

	public int return_dst_process_target = 0;

	public int return_dest_trigger_process_id = 0;

	public int remote_trgger_process_target = 0;

	public int remote_trigger_skill_id = 0;

	public int remove_trigger_process_id = 0;

	public int same_target_take_effect_count_max = 0;

	/// <summary>
	/// Empty until load_data runs; then set by CommonUtility.ReadUnicodeString, as is
	/// disappearActName.
	/// </summary>
	public string initActName = "";

	public int imitate_type = 0;

	public string disappearActName = "";

	public int disappearTimeInMillisec = 0;

	public int living_time = 0;

	public float living_distance = 0f;

	public int living_count = 0;

	public int disappear_node = 0;

	public int disappear_with_master = 0;

	public int limit_type = 0;

	public int limit_group = 0;

	public int limit_count = 0;

	/// <summary>
	/// Reads 45 values back to back, two of them strings. The read order is the stream order and
	/// differs from the declaration order in places, so a new field must go where the stream holds
	/// it, not where it is declared. A stream that ends early makes BinaryReader throw
	/// EndOfStreamException partway through, leaving the earlier fields already overwritten.
	/// </summary>
	public override void load_data(BinaryReader br)
	{
		this.move_target_type = br.ReadInt32();
		this.move_type = br.ReadInt32();
		this.move_perform_type = br.ReadInt32();
		this.init_speed = br.ReadSingle();
		this.acceleration = br.ReadSingle();
		this.min_speed = br.ReadSingle();
		this.max_speed = br.ReadSingle();
		this.stop_distance = br.ReadSingle();
		this.behavier_when_stop = br.ReadInt32();
		this.back_delay = br.ReadSingle();
		this.circle_angular_speed = br.ReadSingle();
		this.circle_init_radius = br.ReadSingle();
		this.circle_radius_inc_speed = br.ReadSingle();
		this.circle_max_radius = br.ReadSingle();
		this.circlr_min_radius = br.ReadSingle();
		// The flag is true when the stored integer is zero and false for any other value: 0 gives
		// true, 1 gives false. It still consumes four bytes like the integers around it.
		this.circle_clockwise = (br.ReadInt32() == 0);
		this.collide_process_target = br.ReadInt32();
		this.collide_trigger_porcess_id = br.ReadInt32();
		this.collide_radius = br.ReadSingle();
		this.collide_trigger_type = br.ReadInt32();
		this.collide_trigger_interval = br.ReadInt32();
		this.timer_process_target = br.ReadInt32();
		this.timer_trigger_process_id = br.ReadInt32();
		this.timer_trigger_init_delay = br.ReadInt32();
		this.timer_trigger_loop_interval = br.ReadInt32();
		this.arrive_dst_process_target = br.ReadInt32();
		this.arrive_dest_trigger_process_id = br.ReadInt32();
		this.return_dst_process_target = br.ReadInt32();
		this.return_dest_trigger_process_id = br.ReadInt32();
		this.remote_trgger_process_target = br.ReadInt32();
		this.remote_trigger_skill_id = br.ReadInt32();
		this.remove_trigger_process_id = br.ReadInt32();
		this.same_target_take_effect_count_max = br.ReadInt32();
		// Uses the shared CommonUtility string reader with argument 16. Every later field's offset
		// follows from however many bytes that helper consumes.
		this.initActName = CommonUtility.ReadUnicodeString(br, 16);
		this.imitate_type = br.ReadInt32();
		this.disappearActName = CommonUtility.ReadUnicodeString(br, 16);
		this.disappearTimeInMillisec = br.ReadInt32();
		this.living_time = br.ReadInt32();
		this.living_distance = br.ReadSingle();
		this.living_count = br.ReadInt32();
		this.disappear_node = br.ReadInt32();
		this.disappear_with_master = br.ReadInt32();
		this.limit_type = br.ReadInt32();
		this.limit_group = br.ReadInt32();
		this.limit_count = br.ReadInt32();
	}
}

/// <summary>
/// Model, profession mask and unlock requirements for one skin. Every stored field is an unsigned
/// 32-bit value.
/// </summary>
public class SKIN_CONFIG : DATA_CONFIG
{
	public uint male_model = 0U;

	public uint female_model = 0U;

	public uint prof_mask = 0U;

	public uint gender = 0U;

	public uint unlock_type = 0U;

	/// <summary>
	/// Six slots, fixed by this initializer. load_data reads exactly Length entries, so resizing
	/// the array changes the record size.
	/// </summary>
	public uint[] unlock_equip_ids = new uint[6];

	public uint unlock_item_id = 0U;

	public uint unlock_item_num_seven = 0U;

	public uint unlock_item_num_thirty = 0U;

	public uint unlock_item_num_forever = 0U;

	/// <summary>
	/// Reads 15 uint values, 60 bytes in all: five header fields, the six unlock equipment ids,
	/// then the item id and three item counts.
	/// </summary>
	public override void load_data(BinaryReader br)
	{
		this.male_model = br.ReadUInt32();
		this.female_model = br.ReadUInt32();
		this.prof_mask = br.ReadUInt32();
		this.gender = br.ReadUInt32();
		this.unlock_type = br.ReadUInt32();
		for (int i = 0; i < this.unlock_equip_ids.Length; i++)
		{
			this.unlock_equip_ids[i] = br.ReadUInt32();
		}
		this.unlock_item_id = br.ReadUInt32();
		this.unlock_item_num_seven = br.ReadUInt32();
		this.unlock_item_num_thirty = br.ReadUInt32();
		this.unlock_item_num_forever = br.ReadUInt32();
	}
}

/// <summary>
/// load_data consumes no bytes, so the reader's position is left unchanged by this type.
/// </summary>
public class QTE_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// The record carries no field the client reads.
	/// </summary>
	public override void load_data(BinaryReader br)
	{
	}
}

public class QTE_PLAYER_MONSTER_INTERACTION_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// The record carries no field the client reads.
	/// </summary>
	public override void load_data(BinaryReader br)
	{
	}
}

/// <summary>
/// Per-level settings, with one VipData per slot of level_conf.
/// </summary>
public class VIP_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// Plain holder for one level's values. It has no loader of its own, so VIP_CONFIG.load_data
	/// fills its fields directly.
	/// </summary>
	public class VipData
	{
		public int need_charge;

		public int portrait_path;

		public float auction_tax;

		public int max_dungeon_buy_times;

		public int hell_instance_reset_time;

		public int inferno_instance_reset_time;

		public int max_vital_buy_times;

		public int max_midas_times;

		public int award_title_id;

		public int donation_1;

		public int donation_2;

		public int donation_3;

		public int max_fatigue_clear_times;

		public float fatigue_exp_ratio;

		public float fatigue_money_ratio;

		public float fatigue_drop_ratio;

		public int award_content_id;

		public int award_gift_price;

		public int award_gift_original_price;

		public int treasure_task_wipeout;

		public float bounty_exp_ratio;

		public float compensate_ext_ratio;

		public int friends_max;
	}

	/// <summary>
	/// Twenty-one entries. The slots stay null until load_data replaces each one with a new
	/// VipData.
	/// </summary>
	public VIP_CONFIG.VipData[] level_conf = new VIP_CONFIG.VipData[21];

	/// <summary>
	/// Each level reads 23 four-byte values (17 ints and 6 floats), 92 bytes per level and 1932
	/// bytes for all 21 levels. The entries lie end to end with index 0 first.
	/// </summary>
	public override void load_data(BinaryReader br)
	{
		for (int i = 0; i < this.level_conf.Length; i++)
		{
			this.level_conf[i] = new VIP_CONFIG.VipData();
			this.level_conf[i].need_charge = br.ReadInt32();
			this.level_conf[i].portrait_path = br.ReadInt32();
			this.level_conf[i].auction_tax = br.ReadSingle();
			this.level_conf[i].max_dungeon_buy_times = br.ReadInt32();
			this.level_conf[i].hell_instance_reset_time = br.ReadInt32();
			this.level_conf[i].inferno_instance_reset_time = br.ReadInt32();
			this.level_conf[i].max_vital_buy_times = br.ReadInt32();
			this.level_conf[i].max_midas_times = br.ReadInt32();
			this.level_conf[i].award_title_id = br.ReadInt32();
			this.level_conf[i].donation_1 = br.ReadInt32();
			this.level_conf[i].donation_2 = br.ReadInt32();
			this.level_conf[i].donation_3 = br.ReadInt32();
			this.level_conf[i].max_fatigue_clear_times = br.ReadInt32();
			this.level_conf[i].fatigue_exp_ratio = br.ReadSingle();
			this.level_conf[i].fatigue_money_ratio = br.ReadSingle();
			this.level_conf[i].fatigue_drop_ratio = br.ReadSingle();
			this.level_conf[i].award_content_id = br.ReadInt32();
			this.level_conf[i].award_gift_price = br.ReadInt32();
			this.level_conf[i].award_gift_original_price = br.ReadInt32();
			this.level_conf[i].treasure_task_wipeout = br.ReadInt32();
			this.level_conf[i].bounty_exp_ratio = br.ReadSingle();
			this.level_conf[i].compensate_ext_ratio = br.ReadSingle();
			this.level_conf[i].friends_max = br.ReadInt32();
		}
	}
}

public class DROP_BY_LEVEL_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// Two hundred table ids read in index order, 800 bytes. The array length alone sets how many
	/// are consumed.
	/// </summary>
	public int[] drop_table_id = new int[200];

	public override void load_data(BinaryReader br)
	{
		for (int i = 0; i < this.drop_table_id.Length; i++)
		{
			this.drop_table_id[i] = br.ReadInt32();
		}
	}
}

public class GEM_TYPE_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// Fourteen mask integers, 56 bytes, read in index order.
	/// </summary>
	public int[] gem_type_mask = new int[14];

	public override void load_data(BinaryReader br)
	{
		for (int i = 0; i < this.gem_type_mask.Length; i++)
		{
			this.gem_type_mask[i] = br.ReadInt32();
		}
	}
}

public class BODY_TRANSFORM_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// One id and level pair, read as a uint and then an int.
	/// </summary>
	public class ADDON_PASSIVE_SKILL
	{
		public uint id;

		public int level;
	}

	/// <summary>
	/// Named values for transform_type. load_data stores the raw integer and does not compare it
	/// against them.
	/// </summary>
	public const int TRANS_TYPE_SIMPLE = 0;

	public const int TRANS_TYPE_WHOLE = 1;

	public int transform_type = 0;

	public uint transform_name_text_id = 0U;

	public uint whole_trans_model = 0U;

	public uint skin_id = 0U;

	public uint weapon_id = 0U;

	public uint wing_id = 0U;

	public int effect_lvl = 0;

	public uint is_forbid_prof_skill = 0U;

	public uint is_unsummon_pet = 0U;

	public uint is_hide_fight_power_wing = 0U;

	public uint addon_skill_macro = 0U;

	public int addon_normal_skill_level = 0;

	public int[] addon_macro_skill_level = new int[4];

	/// <summary>
	/// Two slots, each null until load_data creates an object for it.
	/// </summary>
	public BODY_TRANSFORM_CONFIG.ADDON_PASSIVE_SKILL[] addon_passive_skill = new BODY_TRANSFORM_CONFIG.ADDON_PASSIVE_SKILL[2];

	public uint is_replace_shortcut_bar = 0U;

	public uint is_disable_jump = 0U;

	public uint is_disable_dash = 0U;

	public uint is_disable_mounting = 0U;

	public uint is_disable_fly = 0U;

	public uint is_disable_name_info = 0U;

	/// <summary>
	/// Reads 26 four-byte values, 104 bytes: twelve scalars, four macro skill levels, two passive
	/// id and level pairs, then six flag words.
	/// </summary>
	public override void load_data(BinaryReader br)
	{
		this.transform_type = br.ReadInt32();
		this.transform_name_text_id = br.ReadUInt32();
		this.whole_trans_model = br.ReadUInt32();
		this.skin_id = br.ReadUInt32();
		this.weapon_id = br.ReadUInt32();
		this.wing_id = br.ReadUInt32();
		this.effect_lvl = br.ReadInt32();
		this.is_forbid_prof_skill = br.ReadUInt32();
		this.is_unsummon_pet = br.ReadUInt32();
		this.is_hide_fight_power_wing = br.ReadUInt32();
		this.addon_skill_macro = br.ReadUInt32();
		this.addon_normal_skill_level = br.ReadInt32();
		for (int i = 0; i < this.addon_macro_skill_level.Length; i++)
		{
			this.addon_macro_skill_level[i] = br.ReadInt32();
		}
		// Each pair is read id first, then level. The new object is stored in the slot only after
		// both reads return.
		for (int j = 0; j < this.addon_passive_skill.Length; j++)
		{
			BODY_TRANSFORM_CONFIG.ADDON_PASSIVE_SKILL passiveSkill = new BODY_TRANSFORM_CONFIG.ADDON_PASSIVE_SKILL();
			passiveSkill.id = br.ReadUInt32();
			passiveSkill.level = br.ReadInt32();
			this.addon_passive_skill[j] = passiveSkill;
		}
		this.is_replace_shortcut_bar = br.ReadUInt32();
		this.is_disable_jump = br.ReadUInt32();
		this.is_disable_dash = br.ReadUInt32();
		this.is_disable_mounting = br.ReadUInt32();
		this.is_disable_fly = br.ReadUInt32();
		this.is_disable_name_info = br.ReadUInt32();
	}
}

public class COMMON_MONSTER_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// Two hundred monster ids, 800 bytes.
	/// </summary>
	public int[] monster_id = new int[200];

	public override void load_data(BinaryReader br)
	{
		for (int i = 0; i < this.monster_id.Length; i++)
		{
			this.monster_id[i] = br.ReadInt32();
		}
	}
}

public class TITLE_PROP_CONFIG : DATA_CONFIG
{
	public uint id_title = 0U;

	public int duration = 0;

	public uint id_prop = 0U;

	/// <summary>
	/// Twelve bytes: title id, duration, then property id.
	/// </summary>
	public override void load_data(BinaryReader br)
	{
		this.id_title = br.ReadUInt32();
		this.duration = br.ReadInt32();
		this.id_prop = br.ReadUInt32();
	}
}

public class CHARGE_RATIO_CONFIG : DATA_CONFIG
{
	public float[] greenProb = new float[6];

	public float[] blueProb = new float[6];

	public float[] purpleProb = new float[6];

	public float[] orangeProb = new float[6];

	/// <summary>
	/// Each of the 24 values is read as a 32-bit integer and converted to float on assignment, so a
	/// stored 25 becomes 25f. All six green entries come first, then blue, purple and orange, 96
	/// bytes in all.
	/// </summary>
	public override void load_data(BinaryReader br)
	{
		for (int i = 0; i < this.greenProb.Length; i++)
		{
			this.greenProb[i] = br.ReadInt32();
		}
		for (int j = 0; j < this.blueProb.Length; j++)
		{
			this.blueProb[j] = br.ReadInt32();
		}
		for (int k = 0; k < this.purpleProb.Length; k++)
		{
			this.purpleProb[k] = br.ReadInt32();
		}
		for (int l = 0; l < this.orangeProb.Length; l++)
		{
			this.orangeProb[l] = br.ReadInt32();
		}
	}
}

public class ENEMY_FACTION_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// Thirty-two faction words, 128 bytes, read in index order.
	/// </summary>
	public uint[] enemy_factions = new uint[32];

	public override void load_data(BinaryReader br)
	{
		for (int i = 0; i < this.enemy_factions.Length; i++)
		{
			this.enemy_factions[i] = br.ReadUInt32();
		}
	}
}

public class ADDON_PACKAGE_CONFIG : DATA_CONFIG
{
	public int affix = 0;

	public uint desc_text = 0U;

	public int[] id_addon_prop = new int[5];

	public int fight_power = 0;

	/// <summary>
	/// Eight four-byte values, 32 bytes: affix, description text id, five addon property ids, then
	/// fight_power.
	/// </summary>
	public override void load_data(BinaryReader br)
	{
		this.affix = br.ReadInt32();
		this.desc_text = br.ReadUInt32();
		for (int i = 0; i < this.id_addon_prop.Length; i++)
		{
			this.id_addon_prop[i] = br.ReadInt32();
		}
		this.fight_power = br.ReadInt32();
	}
}

public class ADDON_STORAGE_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// A struct, so the array slots exist as zeroed values from construction. load_data can write
	/// their fields in place without allocating.
	/// </summary>
	public struct PACKAGE_PROB
	{
		public int id_package;

		public float package_rate;
	}

	public int num = 0;

	public ADDON_STORAGE_CONFIG.PACKAGE_PROB[] packages = new ADDON_STORAGE_CONFIG.PACKAGE_PROB[12];

	/// <summary>
	/// All twelve package slots are read whatever num holds, so the record is always 4 + 12 × 8 =
	/// 100 bytes. Each slot is an int id followed by a float rate.
	/// </summary>
	public override void load_data(BinaryReader br)
	{
		this.num = br.ReadInt32();
		for (int i = 0; i < this.packages.Length; i++)
		{
			this.packages[i].id_package = br.ReadInt32();
			this.packages[i].package_rate = br.ReadSingle();
		}
	}
}

public class DYNAMIC_INSTANCE_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// Reads an id and then a score, 8 bytes. The outer load_data decides where in the stream this
	/// block sits.
	/// </summary>
	public class PremiseDungeon
	{
		public int premise_dungeon_id;

		public int premise_dungeon_score;

		public void load_data(BinaryReader br)
		{
			this.premise_dungeon_id = br.ReadInt32();
			this.premise_dungeon_score = br.ReadInt32();
		}
	}

	/// <summary>
	/// Three ints, 12 bytes, read as id, count, then cost.
	/// </summary>
	public class PremiseItem
	{
		public int id;

		public int count;

		public int cost;

		public void load_data(BinaryReader br)
		{
			this.id = br.ReadInt32();
			this.count = br.ReadInt32();
			this.cost = br.ReadInt32();
		}
	}

	/// <summary>
	/// Eight bytes, read as exp and then money.
	/// </summary>
	public class InstanceEvaluate
	{
		public int eva_exp;

		public int eva_money;

		public void load_data(BinaryReader br)
		{
			this.eva_exp = br.ReadInt32();
			this.eva_money = br.ReadInt32();
		}
	}

	/// <summary>
	/// Has no loader; the outer load_data reads tid as a uint and then count as an int.
	/// </summary>
	public class RewardItem
	{
		public uint tid;

		public int count;
	}

	public int type = 0;

	public int difficulty = 0;

	public int level_mode = 0;

	public int id_instance = 0;

	public int league_occupy_inst_id = 0;

	public uint level = 0U;

	public uint auto_modify_level = 0U;

	public uint enter_no_loading = 0U;

	public uint leave_no_loading = 0U;

	public float born_valid_radius = 0f;

	public uint can_ride = 0U;

	public uint can_fly = 0U;

	public int resurrect_wait_seconds = 0;

	public int start_battle_wait_seconds = 0;

	public uint force_dead_leave_inst = 0U;

	public int last_seconds = 0;

	public uint win_kill_monster_id = 0U;

	public int create_control_id = 0;

	public uint born_place_monster_id = 0U;

	public uint resurrent_place_monster_id = 0U;

	public uint commander_monster_id = 0U;

	public uint auto_task = 0U;

	public uint task_on_first_enter = 0U;

	public uint count_down_on_finish = 0U;

	public uint dungeon_type = 0U;

	public int min_team_members = 0;

	public int max_team_members = 0;

	public uint daily_limit = 0U;

	public int shared_copy_id = 0;

	public uint copy_wipeout_id = 0U;

	/// <summary>
	/// Nested value loaded by its own load_data in the middle of the record. The bytes it consumes
	/// shift every field read after it.
	/// </summary>
	public WEEKDAY_TIME daily_limit_reset_time = default(WEEKDAY_TIME);

	public int min_player_level = 0;

	public int max_player_level = 0;

	public int min_vital_req = 0;

	/// <summary>
	/// Two slots, null until load_data allocates them.
	/// </summary>
	public DYNAMIC_INSTANCE_CONFIG.PremiseDungeon[] premise_dungeon = new DYNAMIC_INSTANCE_CONFIG.PremiseDungeon[2];

	/// <summary>
	/// A single object, not an array, and null until load_data creates it.
	/// </summary>
	public DYNAMIC_INSTANCE_CONFIG.PremiseItem premise_item;

	public int eva_dying_times = 0;

	public int eva_time_limit = 0;

	public DYNAMIC_INSTANCE_CONFIG.InstanceEvaluate[] instance_evaluate = new DYNAMIC_INSTANCE_CONFIG.InstanceEvaluate[3];

	public DYNAMIC_INSTANCE_CONFIG.RewardItem[] first_3star_reward_item = new DYNAMIC_INSTANCE_CONFIG.RewardItem[3];

	public int first_3star_reward_bind_cash = 0;

	public int first_3star_reward_bind_money = 0;

	public uint is_relink = 0U;

	public float monster_damage_ratio = 0f;

	public float monster_defense_ratio = 0f;

	public float monster_hp_ratio = 0f;

	public float monster_bp_ratio = 0f;

	/// <summary>
	/// Reads in this order: the scalars, the WEEKDAY_TIME block, level and vital limits, two
	/// premise dungeons, one premise item, two evaluation limits, three evaluations, three reward
	/// pairs, the bind rewards, and the four monster ratios. Every nested object is allocated fresh
	/// on each call, replacing any earlier one.
	/// </summary>
	public override void load_data(BinaryReader br)
	{
		this.type = br.ReadInt32();
		this.difficulty = br.ReadInt32();
		this.level_mode = br.ReadInt32();
		this.id_instance = br.ReadInt32();
		this.league_occupy_inst_id = br.ReadInt32();
		this.level = br.ReadUInt32();
		this.auto_modify_level = br.ReadUInt32();
		this.enter_no_loading = br.ReadUInt32();
		this.leave_no_loading = br.ReadUInt32();
		this.born_valid_radius = br.ReadSingle();
		this.can_ride = br.ReadUInt32();
		this.can_fly = br.ReadUInt32();
		this.resurrect_wait_seconds = br.ReadInt32();
		this.start_battle_wait_seconds = br.ReadInt32();
		this.force_dead_leave_inst = br.ReadUInt32();
		this.last_seconds = br.ReadInt32();
		this.win_kill_monster_id = br.ReadUInt32();
		this.create_control_id = br.ReadInt32();
		this.born_place_monster_id = br.ReadUInt32();
		this.resurrent_place_monster_id = br.ReadUInt32();
		this.commander_monster_id = br.ReadUInt32();
		this.auto_task = br.ReadUInt32();
		this.task_on_first_enter = br.ReadUInt32();
		this.count_down_on_finish = br.ReadUInt32();
		this.dungeon_type = br.ReadUInt32();
		this.min_team_members = br.ReadInt32();
		this.max_team_members = br.ReadInt32();
		this.daily_limit = br.ReadUInt32();
		this.shared_copy_id = br.ReadInt32();
		this.copy_wipeout_id = br.ReadUInt32();
		// Resets the field to its default before the nested read fills it from the stream at this
		// position.
		this.daily_limit_reset_time = default(WEEKDAY_TIME);
		this.daily_limit_reset_time.load_data(br);
		this.min_player_level = br.ReadInt32();
		this.max_player_level = br.ReadInt32();
		this.min_vital_req = br.ReadInt32();
		for (int i = 0; i < this.premise_dungeon.Length; i++)
		{
			this.premise_dungeon[i] = new DYNAMIC_INSTANCE_CONFIG.PremiseDungeon();
			this.premise_dungeon[i].load_data(br);
		}
		this.premise_item = new DYNAMIC_INSTANCE_CONFIG.PremiseItem();
		this.premise_item.load_data(br);
		this.eva_dying_times = br.ReadInt32();
		this.eva_time_limit = br.ReadInt32();
		for (int j = 0; j < this.instance_evaluate.Length; j++)
		{
			this.instance_evaluate[j] = new DYNAMIC_INSTANCE_CONFIG.InstanceEvaluate();
			this.instance_evaluate[j].load_data(br);
		}
		for (int k = 0; k < this.first_3star_reward_item.Length; k++)
		{
			DYNAMIC_INSTANCE_CONFIG.RewardItem rewardItem = new DYNAMIC_INSTANCE_CONFIG.RewardItem();
			rewardItem.tid = br.ReadUInt32();
			rewardItem.count = br.ReadInt32();
			this.first_3star_reward_item[k] = rewardItem;
		}
		this.first_3star_reward_bind_cash = br.ReadInt32();
		this.first_3star_reward_bind_money = br.ReadInt32();
		this.is_relink = br.ReadUInt32();
		this.monster_damage_ratio = br.ReadSingle();
		this.monster_defense_ratio = br.ReadSingle();
		this.monster_hp_ratio = br.ReadSingle();
		this.monster_bp_ratio = br.ReadSingle();
	}
}

public class DUNGEON_TIMES_PRICE_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// Thirty prices read in index order, 120 bytes.
	/// </summary>
	public int[] price_conf = new int[30];

	public override void load_data(BinaryReader br)
	{
		for (int i = 0; i < this.price_conf.Length; i++)
		{
			this.price_conf[i] = br.ReadInt32();
		}
	}
}

public class COPY_WIPEOUT_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// Monster id and count pair, both ints.
	/// </summary>
	public class WIPEOUT_MONSTER
	{
		public int monster_id;

		public int monster_num;
	}

	public int copy_id = 0;

	public int require_level = 0;

	public int require_vital = 0;

	public int require_normal_slot_num = 0;

	public int require_equip_slot_num = 0;

	public int require_servant_slot_num = 0;

	public long exp = 0L;

	public long min_money = 0L;

	public long max_money = 0L;

	public COPY_WIPEOUT_CONFIG.WIPEOUT_MONSTER[] monsters = new COPY_WIPEOUT_CONFIG.WIPEOUT_MONSTER[10];

	public int[] share_eva = new int[2];

	/// <summary>
	/// The stream holds six ints, the two share_eva ints, three 64-bit values, then ten id and
	/// count pairs: 24 + 8 + 24 + 80 = 136 bytes. share_eva is read before exp although it is
	/// declared after the money fields, so the declaration order is no guide to the layout.
	/// </summary>
	public override void load_data(BinaryReader br)
	{
		this.copy_id = br.ReadInt32();
		this.require_level = br.ReadInt32();
		this.require_vital = br.ReadInt32();
		this.require_normal_slot_num = br.ReadInt32();
		this.require_equip_slot_num = br.ReadInt32();
		this.require_servant_slot_num = br.ReadInt32();
		for (int i = 0; i < this.share_eva.Length; i++)
		{
			this.share_eva[i] = br.ReadInt32();
		}
		// exp and both money bounds are eight-byte integers, unlike the four-byte fields around
		// them.
		this.exp = br.ReadInt64();
		this.min_money = br.ReadInt64();
		this.max_money = br.ReadInt64();
		for (int j = 0; j < this.monsters.Length; j++)
		{
			this.monsters[j] = new COPY_WIPEOUT_CONFIG.WIPEOUT_MONSTER();
			this.monsters[j].monster_id = br.ReadInt32();
			this.monsters[j].monster_num = br.ReadInt32();
		}
	}
}

public class SOLO_CHALLENGE_DUNGEON_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// The record carries no field the client reads.
	/// </summary>
	public override void load_data(BinaryReader br)
	{
	}
}

public class LEAGUE_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// Id and ratio pair, used for both active_reputations and leave_reputations.
	/// </summary>
	public class leave_cost_reputation
	{
		public uint id;

		public float ratio;
	}

	public class league_level_up
	{
		public class require_repu
		{
			public int id;

			public int value;
		}

		public LEAGUE_CONFIG.league_level_up.require_repu[] require_repus = new LEAGUE_CONFIG.league_level_up.require_repu[3];

		public uint caste_2_num;

		public uint caste_3_num;

		public uint caste_4_num;

		public uint member_num;

		public uint reserve_num;

		/// <summary>
		/// Reads three reputation id and value pairs, then five uint counts: 24 + 20 = 44 bytes per
		/// level entry.
		/// </summary>
		public void load_data(BinaryReader br)
		{
			for (int i = 0; i < this.require_repus.Length; i++)
			{
				this.require_repus[i] = new LEAGUE_CONFIG.league_level_up.require_repu();
				this.require_repus[i].id = br.ReadInt32();
				this.require_repus[i].value = br.ReadInt32();
			}
			this.caste_2_num = br.ReadUInt32();
			this.caste_3_num = br.ReadUInt32();
			this.caste_4_num = br.ReadUInt32();
			this.member_num = br.ReadUInt32();
			this.reserve_num = br.ReadUInt32();
		}
	}

	public class cash_create_init_repu
	{
		public int id;

		public int value;
	}

	public uint create_require_player_level = 0U;

	public uint create_require_money = 0U;

	public uint create_require_cash = 0U;

	public LEAGUE_CONFIG.leave_cost_reputation[] active_reputations = new LEAGUE_CONFIG.leave_cost_reputation[2];

	public LEAGUE_CONFIG.leave_cost_reputation[] leave_reputations = new LEAGUE_CONFIG.leave_cost_reputation[2];

	/// <summary>
	/// Twenty level entries, each allocated and then filled by league_level_up.load_data.
	/// </summary>
	public LEAGUE_CONFIG.league_level_up[] league_level_ups = new LEAGUE_CONFIG.league_level_up[20];

	public uint cash_create_init_level = 0U;

	public LEAGUE_CONFIG.cash_create_init_repu[] cash_init_repu = new LEAGUE_CONFIG.cash_create_init_repu[2];

	public uint auto_become_regular_mem_con = 0U;

	/// <summary>
	/// Layout: three uints, two active and two leave reputation pairs of 8 bytes each, twenty
	/// 44-byte level entries, the init level, two init reputation pairs and a final uint, 948 bytes
	/// in all.
	/// </summary>
	public override void load_data(BinaryReader br)
	{
		this.create_require_player_level = br.ReadUInt32();
		this.create_require_money = br.ReadUInt32();
		this.create_require_cash = br.ReadUInt32();
		for (int i = 0; i < this.active_reputations.Length; i++)
		{
			this.active_reputations[i] = new LEAGUE_CONFIG.leave_cost_reputation();
			this.active_reputations[i].id = br.ReadUInt32();
			this.active_reputations[i].ratio = br.ReadSingle();
		}
		for (int j = 0; j < this.leave_reputations.Length; j++)
		{
			this.leave_reputations[j] = new LEAGUE_CONFIG.leave_cost_reputation();
			this.leave_reputations[j].id = br.ReadUInt32();
			this.leave_reputations[j].ratio = br.ReadSingle();
		}
		for (int k = 0; k < this.league_level_ups.Length; k++)
		{
			this.league_level_ups[k] = new LEAGUE_CONFIG.league_level_up();
			this.league_level_ups[k].load_data(br);
		}
		this.cash_create_init_level = br.ReadUInt32();
		for (int l = 0; l < this.cash_init_repu.Length; l++)
		{
			this.cash_init_repu[l] = new LEAGUE_CONFIG.cash_create_init_repu();
			this.cash_init_repu[l].id = br.ReadInt32();
			this.cash_init_repu[l].value = br.ReadInt32();
		}
		this.auto_become_regular_mem_con = br.ReadUInt32();
	}
}

public class LEAGUE_REPU_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// The record carries no field the client reads.
	/// </summary>
	public override void load_data(BinaryReader br)
	{
	}
}

public class LEAGUE_WAR_MAP_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// The record carries no field the client reads.
	/// </summary>
	public override void load_data(BinaryReader br)
	{
	}
}

public class LEAGUE_WAR_COPY_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// The record carries no field the client reads.
	/// </summary>
	public override void load_data(BinaryReader br)
	{
	}
}

public class MONSTER_NPC_PACK_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// A struct, so each array slot is written in place and needs no allocation.
	/// </summary>
	public struct MON_NPC
	{
		public uint id;

		public float rate;
	}

	public float active_rate = 0f;

	public MONSTER_NPC_PACK_CONFIG.MON_NPC[] monster_npcs = new MONSTER_NPC_PACK_CONFIG.MON_NPC[8];

	/// <summary>
	/// Reads active_rate, then eight id and rate pairs: 4 + 8 × 8 = 68 bytes.
	/// </summary>
	public override void load_data(BinaryReader br)
	{
		this.active_rate = br.ReadSingle();
		for (int i = 0; i < this.monster_npcs.Length; i++)
		{
			this.monster_npcs[i].id = br.ReadUInt32();
			this.monster_npcs[i].rate = br.ReadSingle();
		}
	}
}

public class MINE_PACK_CONFIG : DATA_CONFIG
{
	public struct MINE
	{
		public uint id;

		public float rate;
	}

	/// <summary>
	/// The integer literal 0 converts implicitly to float here.
	/// </summary>
	public float active_rate = 0;

	public MINE_PACK_CONFIG.MINE[] mines = new MINE_PACK_CONFIG.MINE[8];

	/// <summary>
	/// Same 68-byte layout as MONSTER_NPC_PACK_CONFIG: one rate, then eight id and rate pairs
	/// written in place into the struct array.
	/// </summary>
	public override void load_data(BinaryReader br)
	{
		this.active_rate = br.ReadSingle();
		for (int i = 0; i < this.mines.Length; i++)
		{
			this.mines[i].id = br.ReadUInt32();
			this.mines[i].rate = br.ReadSingle();
		}
	}
}

public class ENHANCE_RATIO_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// One level's entry, 20 bytes: a float ratio followed by four uints.
	/// </summary>
	public class ENHANCE_DATA_CONFIG
	{
		public float enhance_ratio_by_level;

		public uint enhance_item_id1;

		public uint enhance_item_id2;

		public uint enhance_item_num;

		public uint enhance_item_money;

		public void load_data(BinaryReader br)
		{
			this.enhance_ratio_by_level = br.ReadSingle();
			this.enhance_item_id1 = br.ReadUInt32();
			this.enhance_item_id2 = br.ReadUInt32();
			this.enhance_item_num = br.ReadUInt32();
			this.enhance_item_money = br.ReadUInt32();
		}
	}

	/// <summary>
	/// Declared first but read last, after all 80 entries.
	/// </summary>
	public uint id_enhance_show_conf_type;

	public ENHANCE_RATIO_CONFIG.ENHANCE_DATA_CONFIG[] data_conf = new ENHANCE_RATIO_CONFIG.ENHANCE_DATA_CONFIG[80];

	/// <summary>
	/// Reads 80 × 20 = 1600 bytes of entries and then one uint, 1604 bytes in all. Each slot gets a
	/// new object before it loads.
	/// </summary>
	public override void load_data(BinaryReader br)
	{
		for (int i = 0; i < this.data_conf.Length; i++)
		{
			this.data_conf[i] = new ENHANCE_RATIO_CONFIG.ENHANCE_DATA_CONFIG();
			this.data_conf[i].load_data(br);
		}
		this.id_enhance_show_conf_type = br.ReadUInt32();
	}
}

public class ENHANCE_ADDON_CONFIG : DATA_CONFIG
{
	public uint tmpl_type = 0U;

	public float[] ratio_addon = new float[80];

	/// <summary>
	/// A uint type id, then 80 floats, 324 bytes.
	/// </summary>
	public override void load_data(BinaryReader br)
	{
		this.tmpl_type = br.ReadUInt32();
		for (int i = 0; i < this.ratio_addon.Length; i++)
		{
			this.ratio_addon[i] = br.ReadSingle();
		}
	}
}

public class ENHANCE_TRANSFER_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// One entry: an int gold value, then three float ratios, 16 bytes.
	/// </summary>
	public class ENHANCE_TRANSFER
	{
		public int gold;

		public float drop1ratio;

		public float drop2ratio;

		public float drop3ratio;

		public void load_data(BinaryReader br)
		{
			this.gold = br.ReadInt32();
			this.drop1ratio = br.ReadSingle();
			this.drop2ratio = br.ReadSingle();
			this.drop3ratio = br.ReadSingle();
		}
	}

	public ENHANCE_TRANSFER_CONFIG.ENHANCE_TRANSFER[] equip_transfer = new ENHANCE_TRANSFER_CONFIG.ENHANCE_TRANSFER[20];

	/// <summary>
	/// Twenty entries, 320 bytes. Each slot is replaced by a new object before its fields are read.
	/// </summary>
	public override void load_data(BinaryReader br)
	{
		for (int i = 0; i < this.equip_transfer.Length; i++)
		{
			this.equip_transfer[i] = new ENHANCE_TRANSFER_CONFIG.ENHANCE_TRANSFER();
			this.equip_transfer[i].load_data(br);
		}
	}
}
