/*
 * Monster configuration record loaded by DATA_CONFIG.load: after the id and name, load_data here
 * reads each field in declaration order, expanding the nested structs and fixed-length arrays
 * inline. Most values are four-byte ints, uints or floats; one field is a string read through
 * CommonUtility, and several distances and times are stored as integers but kept as floats. Array
 * lengths come from the field initializers, so they are part of the binary layout.
 * DATA_CONFIG.load throws if bytes remain once load_data returns.
 */
using System.IO;
public class MONSTER_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// Values follow declaration order, NORMAL = 0 through GOLD = 4, matching the raw uint that
	/// load_data casts into rank; reordering members changes how stored ranks map.
	/// </summary>
	public enum MonsterRank
	{
		NORMAL,
		ELITE,
		BOSS,
		SILVER,
		GOLD
	}

	/// <summary>
	/// Value type read as two ints per entry, id then delta; four entries fill
	/// death_change_scene_param.
	/// </summary>
	public struct SCENE_PARAM
	{
		public int id;

		public int delta;
	}

	/// <summary>
	/// Integer money range plus pack count, read in the order min, max, packs.
	/// </summary>
	public struct COMMON_MONEY_CONF
	{
		public int min;

		public int max;

		public int packs;
	}

	/// <summary>
	/// Same shape as COMMON_MONEY_CONF except min and max are floats; packs stays an int.
	/// </summary>
	public struct SPEC_MONEY_CONF
	{
		public float min;

		public float max;

		public int packs;
	}

	/// <summary>
	/// Read per entry as int id, float value, int assign_type, 12 bytes each.
	/// </summary>
	public struct REPU
	{
		public int id;

		public float value;

		public int assign_type;
	}

	/// <summary>
	/// Eleven ints read in declaration order, 44 bytes per entry; adding a member here changes the
	/// size of every stored enchance entry.
	/// </summary>
	public struct MonsterEnhance
	{
		public int hero_instance_sensitive;

		public int enhance_damage;

		public int enhance_defense;

		public int enhance_hp;

		public int enhance_bp;

		public int enhance_bp_gen_speed;

		public int enhance_level;

		public int enhance_money_min;

		public int enhance_money_max;

		public int enhance_exp;

		public int enhance_hp_layer_num;
	}

	public uint title_text_id;

	public uint prop_text_id;

	public uint faction;

	public uint monster_faction;

	public uint monster_race;

	public uint file_model;

	public float name_pos;

	public float size;

	public int name_color;

	public int file_icon;

	public uint fade_in_out;

	public float strong_min;

	public float strong_max;

	public uint id_strategy;

	public uint is_player_shadow;

	public uint is_freeze_at_action;

	public string freeze_at_action;

	public int freeze_at_frame;

	public int quest_kill_as;

	public int level;

	public int is_level_selfadaptive;

	public int level_selfadaptive_range;

	public int level_punish;

	public uint show_extra_hp_bar;

	/// <summary>
	/// Filled by an unchecked cast, so any stored number outside 0..4 becomes an unnamed
	/// MonsterRank value.
	/// </summary>
	public MONSTER_CONFIG.MonsterRank rank;

	public uint boss_type;

	public uint is_show_special_ring;

	public uint is_play_attacked_action;

	public uint is_blown_on_dead;

	public uint id_adjust_config;

	public uint name_panel;

	public int exp_mode;

	public uint immune_type;

	public uint mp_type;

	public uint hide_aggressive_tag;

	public uint is_notify_hp;

	public uint show_name;

	public uint is_limited_show_name;

	public uint show_on_map;

	public uint show_injured_info;

	public uint show_damage_info;

	public uint can_selected;

	public uint can_select_by_tab;

	public uint auto_lock;

	public int id_circle;

	public float scale_circle;

	public float sight_range;

	public uint can_be_attack;

	public uint is_guard;

	public uint aggressive_mode;

	public uint help_request_mode;

	public float help_request_range;

	public uint monster_faction_ask_help;

	public uint monster_faction_can_help;

	public float aggro_range;

	public float attack_follow_range;

	public float aggro_time;

	public float aggro_half_decay;

	public float dead_aggro_time;

	public uint patroll_mode;

	public float patroll_range;

	public uint stand_mode;

	public float walk_speed;

	public float run_speed;

	public uint common_strategy;

	public int random_affix_pack;

	/// <summary>
	/// Sixteen ints read in a row right after random_affix_pack.
	/// </summary>
	public int[] skills_for_affix = new int[16];

	public uint notify_task_failed_when_disapper;

	public uint fight_shout;

	public uint die_shout;

	public uint is_fast;

	public uint time_refresh_default;

	public int dead_body_exist_time;

	public uint after_death;

	/// <summary>
	/// Four SCENE_PARAM entries, then four monster ids and four mine ids follow in the stream, 64
	/// bytes in all.
	/// </summary>
	public MONSTER_CONFIG.SCENE_PARAM[] death_change_scene_param = new MONSTER_CONFIG.SCENE_PARAM[4];

	public int[] death_summon_monster = new int[4];

	public int[] death_summon_mine = new int[4];

	public float money_drop_prob;

	public MONSTER_CONFIG.COMMON_MONEY_CONF common_money_config;

	public MONSTER_CONFIG.SPEC_MONEY_CONF spec_money_config;

	public float exp_factor;

	public uint is_release_stored_exp;

	public uint is_inc_team_shared_exp;

	public int hp;

	public float hp_factor;

	public int hp_min;

	public int mp;

	public int bp;

	public int exp;

	public int attack;

	public int armor;

	public float pierce_att_rate;

	public float direct_att_rate;

	public int min_dmg;

	public int max_dmg;

	public int defence;

	public float damage_rate;

	public float phy_anti_rate;

	public float magic_anti_rate;

	public float crit_rate;

	public float anti_crit_rate;

	public int extra_crit_damage;

	public int extra_crit_defance;

	/// <summary>
	/// prop_master and prop_resist each hold 15 floats, read one array after the other for 120
	/// bytes together.
	/// </summary>
	public float[] prop_master = new float[15];

	public float[] prop_resist = new float[15];

	public uint id_normal_attack;

	public int[] diverse_pray_time = new int[4];

	public float walk_around_prob;

	public float stand_by_prob;

	public float walk_around_range;

	public float walk_around_range_fix;

	public float walk_around_max_dist;

	public int walk_around_time;

	public int stand_by_time;

	public float stand_by_dist_min;

	public float stand_by_dist_max;

	public int hp_gen;

	public int mp_gen;

	public int bp_gen;

	public uint role_in_war;

	public MONSTER_CONFIG.REPU[] reputation = new MONSTER_CONFIG.REPU[2];

	public uint is_player_specific_drop;

	/// <summary>
	/// Four 12-entry drop tables are read back to back in the order normal, hero, hell, inferno,
	/// 192 bytes in all, followed by the 8 ids of drop_by_level_config_id.
	/// </summary>
	public int[] id_drop_table = new int[12];

	public int[] hero_instance_id_drop_table = new int[12];

	public int[] hell_instance_id_drop_table = new int[12];

	public int[] inferno_instance_id_drop_table = new int[12];

	public int[] drop_by_level_config_id = new int[8];

	public uint passive_skill;

	public uint passive_skill_lvl;

	public uint resource_value;

	public uint score_value;

	public int id_damage_award;

	public uint attack_player;

	public uint attack_list;

	/// <summary>
	/// Sixteen uints read just after attack_list.
	/// </summary>
	public uint[] attack_targets = new uint[16];

	public uint disappear_time;

	public int auto_select_priority;

	public uint fatigue_affect_exp;

	public uint fatigue_affect_money;

	public uint fatigue_affect_drop;

	public uint killed_add_fatigue;

	public uint born_protect_time;

	/// <summary>
	/// Three MonsterEnhance entries of 44 bytes each, 132 bytes, closing the record.
	/// </summary>
	public MONSTER_CONFIG.MonsterEnhance[] enchance = new MONSTER_CONFIG.MonsterEnhance[3];

	/// <summary>
	/// Reads the whole record in one pass with no branching, so each value's position depends only
	/// on how many bytes came before it; the loops use each array's preset length as their count.
	/// </summary>
	public override void load_data(BinaryReader br)
	{
		this.title_text_id = br.ReadUInt32();
		this.prop_text_id = br.ReadUInt32();
		this.faction = br.ReadUInt32();
		this.monster_faction = br.ReadUInt32();
		this.monster_race = br.ReadUInt32();
		this.file_model = br.ReadUInt32();
		this.name_pos = br.ReadSingle();
		this.size = br.ReadSingle();
		this.name_color = br.ReadInt32();
		this.file_icon = br.ReadInt32();
		this.fade_in_out = br.ReadUInt32();
		this.strong_min = br.ReadSingle();
		this.strong_max = br.ReadSingle();
		this.id_strategy = br.ReadUInt32();
		this.is_player_shadow = br.ReadUInt32();
		this.is_freeze_at_action = br.ReadUInt32();
		// The only string in this record, read through CommonUtility.ReadUnicodeString with length
		// 16.
		this.freeze_at_action = CommonUtility.ReadUnicodeString(br, 16);
		this.freeze_at_frame = br.ReadInt32();
		this.quest_kill_as = br.ReadInt32();
		this.level = br.ReadInt32();
		this.is_level_selfadaptive = br.ReadInt32();
		this.level_selfadaptive_range = br.ReadInt32();
		this.level_punish = br.ReadInt32();
		this.show_extra_hp_bar = br.ReadUInt32();
		// The cast does not check range; a stored 2 becomes BOSS, and numbers beyond GOLD are kept
		// as they are.
		this.rank = (MONSTER_CONFIG.MonsterRank)br.ReadUInt32();
		this.boss_type = br.ReadUInt32();
		this.is_show_special_ring = br.ReadUInt32();
		this.is_play_attacked_action = br.ReadUInt32();
		this.is_blown_on_dead = br.ReadUInt32();
		this.id_adjust_config = br.ReadUInt32();
		this.name_panel = br.ReadUInt32();
		this.exp_mode = br.ReadInt32();
		this.immune_type = br.ReadUInt32();
		this.mp_type = br.ReadUInt32();
		this.hide_aggressive_tag = br.ReadUInt32();
		this.is_notify_hp = br.ReadUInt32();
		this.show_name = br.ReadUInt32();
		this.is_limited_show_name = br.ReadUInt32();
		this.show_on_map = br.ReadUInt32();
		this.show_injured_info = br.ReadUInt32();
		this.show_damage_info = br.ReadUInt32();
		this.can_selected = br.ReadUInt32();
		this.can_select_by_tab = br.ReadUInt32();
		this.auto_lock = br.ReadUInt32();
		this.id_circle = br.ReadInt32();
		this.scale_circle = br.ReadSingle();
		this.sight_range = br.ReadSingle();
		this.can_be_attack = br.ReadUInt32();
		this.is_guard = br.ReadUInt32();
		this.aggressive_mode = br.ReadUInt32();
		this.help_request_mode = br.ReadUInt32();
		this.help_request_range = br.ReadSingle();
		this.monster_faction_ask_help = br.ReadUInt32();
		this.monster_faction_can_help = br.ReadUInt32();
		this.aggro_range = br.ReadSingle();
		this.attack_follow_range = br.ReadSingle();
		this.aggro_time = br.ReadSingle();
		this.aggro_half_decay = br.ReadSingle();
		// Stored as a whole-number int and converted, so a stored 30 becomes 30.0f; reading it
		// with ReadSingle would misread the same four bytes.
		this.dead_aggro_time = (float)br.ReadInt32();
		this.patroll_mode = br.ReadUInt32();
		this.patroll_range = br.ReadSingle();
		this.stand_mode = br.ReadUInt32();
		this.walk_speed = br.ReadSingle();
		this.run_speed = br.ReadSingle();
		this.common_strategy = br.ReadUInt32();
		this.random_affix_pack = br.ReadInt32();
		for (int i = 0; i < this.skills_for_affix.Length; i++)
		{
			this.skills_for_affix[i] = br.ReadInt32();
		}
		this.notify_task_failed_when_disapper = br.ReadUInt32();
		this.fight_shout = br.ReadUInt32();
		this.die_shout = br.ReadUInt32();
		this.is_fast = br.ReadUInt32();
		this.time_refresh_default = br.ReadUInt32();
		this.dead_body_exist_time = br.ReadInt32();
		this.after_death = br.ReadUInt32();
		// SCENE_PARAM is a struct, so writing through the array index updates the element in place
		// without allocating.
		for (int i = 0; i < this.death_change_scene_param.Length; i++)
		{
			this.death_change_scene_param[i].id = br.ReadInt32();
			this.death_change_scene_param[i].delta = br.ReadInt32();
		}
		for (int i = 0; i < this.death_summon_monster.Length; i++)
		{
			this.death_summon_monster[i] = br.ReadInt32();
		}
		for (int i = 0; i < this.death_summon_mine.Length; i++)
		{
			this.death_summon_mine[i] = br.ReadInt32();
		}
		this.money_drop_prob = br.ReadSingle();
		// Common money bounds are ints and special money bounds are floats, while both pack counts
		// are ints; mixing up the read calls would misinterpret the bytes.
		this.common_money_config.min = br.ReadInt32();
		this.common_money_config.max = br.ReadInt32();
		this.common_money_config.packs = br.ReadInt32();
		this.spec_money_config.min = br.ReadSingle();
		this.spec_money_config.max = br.ReadSingle();
		this.spec_money_config.packs = br.ReadInt32();
		this.exp_factor = br.ReadSingle();
		this.is_release_stored_exp = br.ReadUInt32();
		this.is_inc_team_shared_exp = br.ReadUInt32();
		this.hp = br.ReadInt32();
		this.hp_factor = br.ReadSingle();
		this.hp_min = br.ReadInt32();
		this.mp = br.ReadInt32();
		this.bp = br.ReadInt32();
		this.exp = br.ReadInt32();
		this.attack = br.ReadInt32();
		this.armor = br.ReadInt32();
		this.pierce_att_rate = br.ReadSingle();
		this.direct_att_rate = br.ReadSingle();
		this.min_dmg = br.ReadInt32();
		this.max_dmg = br.ReadInt32();
		this.defence = br.ReadInt32();
		this.damage_rate = br.ReadSingle();
		this.phy_anti_rate = br.ReadSingle();
		this.magic_anti_rate = br.ReadSingle();
		this.crit_rate = br.ReadSingle();
		this.anti_crit_rate = br.ReadSingle();
		this.extra_crit_damage = br.ReadInt32();
		this.extra_crit_defance = br.ReadInt32();
		for (int i = 0; i < this.prop_master.Length; i++)
		{
			this.prop_master[i] = br.ReadSingle();
		}
		for (int i = 0; i < this.prop_resist.Length; i++)
		{
			this.prop_resist[i] = br.ReadSingle();
		}
		this.id_normal_attack = br.ReadUInt32();
		for (int i = 0; i < this.diverse_pray_time.Length; i++)
		{
			this.diverse_pray_time[i] = br.ReadInt32();
		}
		this.walk_around_prob = br.ReadSingle();
		this.stand_by_prob = br.ReadSingle();
		// Like dead_aggro_time, these three distances and the two stand_by distances below are
		// stored as ints and widened to float, e.g. a stored 12 becomes 12.0f; walk_around_time
		// and stand_by_time stay ints.
		this.walk_around_range = (float)br.ReadInt32();
		this.walk_around_range_fix = (float)br.ReadInt32();
		this.walk_around_max_dist = (float)br.ReadInt32();
		this.walk_around_time = br.ReadInt32();
		this.stand_by_time = br.ReadInt32();
		this.stand_by_dist_min = (float)br.ReadInt32();
		this.stand_by_dist_max = (float)br.ReadInt32();
		this.hp_gen = br.ReadInt32();
		this.mp_gen = br.ReadInt32();
		this.bp_gen = br.ReadInt32();
		this.role_in_war = br.ReadUInt32();
		// Fields are interleaved per entry (id, value, assign_type), not stored as three separate
		// arrays.
		for (int i = 0; i < this.reputation.Length; i++)
		{
			this.reputation[i].id = br.ReadInt32();
			this.reputation[i].value = br.ReadSingle();
			this.reputation[i].assign_type = br.ReadInt32();
		}
		this.is_player_specific_drop = br.ReadUInt32();
		// Five loops in a row; their order here must match the order of the tables in the stream.
		for (int i = 0; i < this.id_drop_table.Length; i++)
		{
			this.id_drop_table[i] = br.ReadInt32();
		}
		for (int i = 0; i < this.hero_instance_id_drop_table.Length; i++)
		{
			this.hero_instance_id_drop_table[i] = br.ReadInt32();
		}
		for (int i = 0; i < this.hell_instance_id_drop_table.Length; i++)
		{
			this.hell_instance_id_drop_table[i] = br.ReadInt32();
		}
		for (int i = 0; i < this.inferno_instance_id_drop_table.Length; i++)
		{
			this.inferno_instance_id_drop_table[i] = br.ReadInt32();
		}
		for (int i = 0; i < this.drop_by_level_config_id.Length; i++)
		{
			this.drop_by_level_config_id[i] = br.ReadInt32();
		}
		this.passive_skill = br.ReadUInt32();
		this.passive_skill_lvl = br.ReadUInt32();
		this.resource_value = br.ReadUInt32();
		this.score_value = br.ReadUInt32();
		this.id_damage_award = br.ReadInt32();
		this.attack_player = br.ReadUInt32();
		this.attack_list = br.ReadUInt32();
		for (int i = 0; i < this.attack_targets.Length; i++)
		{
			this.attack_targets[i] = br.ReadUInt32();
		}
		this.disappear_time = br.ReadUInt32();
		this.auto_select_priority = br.ReadInt32();
		this.fatigue_affect_exp = br.ReadUInt32();
		this.fatigue_affect_money = br.ReadUInt32();
		this.fatigue_affect_drop = br.ReadUInt32();
		this.killed_add_fatigue = br.ReadUInt32();
		this.born_protect_time = br.ReadUInt32();
		// Each entry's eleven ints are read in full before the next entry begins; this is the
		// final block DATA_CONFIG.load expects before the stream ends.
		for (int i = 0; i < this.enchance.Length; i++)
		{
			this.enchance[i].hero_instance_sensitive = br.ReadInt32();
			this.enchance[i].enhance_damage = br.ReadInt32();
			this.enchance[i].enhance_defense = br.ReadInt32();
			this.enchance[i].enhance_hp = br.ReadInt32();
			this.enchance[i].enhance_bp = br.ReadInt32();
			this.enchance[i].enhance_bp_gen_speed = br.ReadInt32();
			this.enchance[i].enhance_level = br.ReadInt32();
			this.enchance[i].enhance_money_min = br.ReadInt32();
			this.enchance[i].enhance_money_max = br.ReadInt32();
			this.enchance[i].enhance_exp = br.ReadInt32();
			this.enchance[i].enhance_hp_layer_num = br.ReadInt32();
		}
	}
}
