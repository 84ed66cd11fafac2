/*
 * Mine configuration record: DATA_CONFIG.load reads id and name, then calls load_data here, which
 * fills each field of this class in declaration order from little-endian values. Array lengths set
 * by the field initializers decide how many values each loop reads, so the binary layout and these
 * sizes must change together. After load_data returns, DATA_CONFIG.load rejects the record if any
 * bytes are left over.
 */
using System.IO;
public class MINE_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// Reference type, so modify_scene_params starts as four nulls and load_data must create each
	/// element before filling it.
	/// </summary>
	public class modify_scene_param_when_success
	{
		public int id;

		public int delta;
	}

	/// <summary>
	/// Value type, so faction_conf elements already exist as zeroed structs and load_data writes
	/// their fields in place.
	/// </summary>
	public struct FACTION
	{
		public uint faction_mask;

		public uint monster_controller;
	}

	public int item_quality;

	public int level_min;

	public int level_max;

	public float start_gather_dist;

	public float stop_gather_dist;

	public int refresh_time;

	public uint mine_find_type;

	public uint id_equipment_required;

	public uint eliminate_tool;

	public uint time_min;

	public uint time_max;

	public uint smart_camera_on_start;

	public uint smart_camera_on_success;

	public uint need_buff;

	public uint exclusive_buff;

	public uint cast_on_gather_begin;

	public uint cast_on_gather_success;

	public int cast_on_success_level;

	public uint file_matter;

	public uint is_need_roll;

	/// <summary>
	/// Length 4 sets how many uint values load_data reads here; resizing this or any other array
	/// changes the expected record size.
	/// </summary>
	public uint[] drop_table = new uint[4];

	public uint taskID;

	public uint taskID2;

	public uint uninterruptable;

	public uint id_summon_pack;

	public uint id_summon_mine_pack;

	public uint angry_monster_faction;

	public float angry_radius;

	public int angry_value;

	public uint role_in_war;

	public uint map_ui_icon;

	public uint permenent;

	public uint activate_controller_mode;

	public uint[] activate_controller_id = new uint[4];

	public uint deactivate_controller_mode;

	public uint[] deactivate_controller_id = new uint[4];

	public int vocation_action_type;

	public string player_action;

	public uint sound;

	public string mine_action;

	public float colddown;

	public float protect_time_on_born;

	public uint is_show_progress;

	public uint progress_text_id;

	public uint is_show_collectable_effect;

	public uint desc;

	public uint hide_when_uncollectable;

	public uint is_multiple;

	public int times_min;

	public int times_max;

	public float prop_eliminate;

	public uint is_faction_limited;

	/// <summary>
	/// Three entries of two uints each, so this block spans 24 bytes.
	/// </summary>
	public MINE_CONFIG.FACTION[] faction_conf = new MINE_CONFIG.FACTION[3];

	public uint is_share_in_team;

	public int player_max_share_num;

	public uint is_hint_cool_time;

	public uint is_league_mine;

	public int exclusive_map_id;

	public MINE_CONFIG.modify_scene_param_when_success[] modify_scene_params = new MINE_CONFIG.modify_scene_param_when_success[4];

	public int instance_tid_when_success;

	public int chaos_element_tid;

	/// <summary>
	/// Each read takes four bytes except the two strings; moving or dropping a line shifts every
	/// later field onto the wrong bytes.
	/// </summary>
	public override void load_data(BinaryReader br)
	{
		this.item_quality = br.ReadInt32();
		this.level_min = br.ReadInt32();
		this.level_max = br.ReadInt32();
		this.start_gather_dist = br.ReadSingle();
		this.stop_gather_dist = br.ReadSingle();
		this.refresh_time = br.ReadInt32();
		this.mine_find_type = br.ReadUInt32();
		this.id_equipment_required = br.ReadUInt32();
		this.eliminate_tool = br.ReadUInt32();
		this.time_min = br.ReadUInt32();
		this.time_max = br.ReadUInt32();
		this.smart_camera_on_start = br.ReadUInt32();
		this.smart_camera_on_success = br.ReadUInt32();
		this.need_buff = br.ReadUInt32();
		this.exclusive_buff = br.ReadUInt32();
		this.cast_on_gather_begin = br.ReadUInt32();
		this.cast_on_gather_success = br.ReadUInt32();
		this.cast_on_success_level = br.ReadInt32();
		this.file_matter = br.ReadUInt32();
		this.is_need_roll = br.ReadUInt32();
		// Four uints, 16 bytes, read straight after is_need_roll.
		for (int i = 0; i < this.drop_table.Length; i++)
		{
			this.drop_table[i] = br.ReadUInt32();
		}
		this.taskID = br.ReadUInt32();
		this.taskID2 = br.ReadUInt32();
		this.uninterruptable = br.ReadUInt32();
		this.id_summon_pack = br.ReadUInt32();
		this.id_summon_mine_pack = br.ReadUInt32();
		this.angry_monster_faction = br.ReadUInt32();
		this.angry_radius = br.ReadSingle();
		this.angry_value = br.ReadInt32();
		this.role_in_war = br.ReadUInt32();
		this.map_ui_icon = br.ReadUInt32();
		this.permenent = br.ReadUInt32();
		this.activate_controller_mode = br.ReadUInt32();
		for (int j = 0; j < this.activate_controller_id.Length; j++)
		{
			this.activate_controller_id[j] = br.ReadUInt32();
		}
		this.deactivate_controller_mode = br.ReadUInt32();
		for (int k = 0; k < this.deactivate_controller_id.Length; k++)
		{
			this.deactivate_controller_id[k] = br.ReadUInt32();
		}
		this.vocation_action_type = br.ReadInt32();
		// player_action and mine_action are the only strings in this record, both read through
		// CommonUtility.ReadUnicodeString with length 16.
		this.player_action = CommonUtility.ReadUnicodeString(br, 16);
		this.sound = br.ReadUInt32();
		this.mine_action = CommonUtility.ReadUnicodeString(br, 16);
		this.colddown = br.ReadSingle();
		this.protect_time_on_born = br.ReadSingle();
		this.is_show_progress = br.ReadUInt32();
		this.progress_text_id = br.ReadUInt32();
		this.is_show_collectable_effect = br.ReadUInt32();
		this.desc = br.ReadUInt32();
		this.hide_when_uncollectable = br.ReadUInt32();
		this.is_multiple = br.ReadUInt32();
		this.times_min = br.ReadInt32();
		this.times_max = br.ReadInt32();
		this.prop_eliminate = br.ReadSingle();
		this.is_faction_limited = br.ReadUInt32();
		// Mask and controller alternate per entry rather than forming two separate runs.
		for (int l = 0; l < this.faction_conf.Length; l++)
		{
			this.faction_conf[l].faction_mask = br.ReadUInt32();
			this.faction_conf[l].monster_controller = br.ReadUInt32();
		}
		this.is_share_in_team = br.ReadUInt32();
		this.player_max_share_num = br.ReadInt32();
		this.is_hint_cool_time = br.ReadUInt32();
		this.is_league_mine = br.ReadUInt32();
		this.exclusive_map_id = br.ReadInt32();
		for (int m = 0; m < this.modify_scene_params.Length; m++)
		{
			// Without this allocation the element is null and the field writes below would throw a
			// NullReferenceException.
			this.modify_scene_params[m] = new MINE_CONFIG.modify_scene_param_when_success();
			this.modify_scene_params[m].id = br.ReadInt32();
			this.modify_scene_params[m].delta = br.ReadInt32();
		}
		// Last two fields; after them DATA_CONFIG.load expects the stream to be at its end.
		this.instance_tid_when_success = br.ReadInt32();
		this.chaos_element_tid = br.ReadInt32();
	}
}
