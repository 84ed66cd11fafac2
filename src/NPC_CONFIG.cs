/*
 * NPC configuration record loaded by DATA_CONFIG.load: after the id and name, load_data reads each
 * field in declaration order, all as four-byte ints, uints or floats, ending with the two
 * combined_services slots and id_ai_script. The id_*_service fields and the other service fields
 * are read as plain uint values in sequence. DATA_CONFIG.load throws if anything is left in the
 * stream afterwards.
 */
using System.IO;
public class NPC_CONFIG : DATA_CONFIG
{
	public uint monster_race;

	public uint name_prefix_text_id;

	public uint name_surfix_text_id;

	public float name_pos;

	public float refresh_time;

	public int head_icon;

	public int map_ui_icon;

	public uint show_on_minimap;

	public uint is_visiable_on_whole_map;

	public uint show_injured_info;

	public uint show_damage_info;

	public uint can_selected;

	public uint can_talk;

	public uint is_close_up_when_talk;

	public uint can_turn_round;

	public uint check_visible_by_lua;

	public uint character_combo_id;

	public uint file_model;

	public uint file_icon;

	public uint file_wing;

	public uint id_src_monster;

	public int id_circle;

	public float scale_circle;

	public uint hello_text;

	public int service_using_type;

	public uint id_talk_service;

	public uint id_task_out_service;

	public uint id_task_in_service;

	public uint id_transmit_service;

	public uint id_skill_learn_service;

	public uint id_skillpack_learn_service;

	public uint id_recipe_service;

	public uint dungeon_service;

	public uint battle_field_service;

	public uint item_exchange_service;

	/// <summary>
	/// Two slots, so load_data reads exactly two uints here; changing the length changes the record
	/// size.
	/// </summary>
	public uint[] combined_services = new uint[2];

	public int id_ai_script;

	/// <summary>
	/// Every read consumes four bytes, so the record body is a fixed 40 values, 160 bytes; one
	/// missing or extra read shifts id_ai_script and trips the length check in DATA_CONFIG.load.
	/// </summary>
	public override void load_data(BinaryReader br)
	{
		this.monster_race = br.ReadUInt32();
		this.name_prefix_text_id = br.ReadUInt32();
		this.name_surfix_text_id = br.ReadUInt32();
		this.name_pos = br.ReadSingle();
		// Read as a float here, unlike MINE_CONFIG, where refresh_time is an int.
		this.refresh_time = br.ReadSingle();
		this.head_icon = br.ReadInt32();
		this.map_ui_icon = br.ReadInt32();
		this.show_on_minimap = br.ReadUInt32();
		this.is_visiable_on_whole_map = br.ReadUInt32();
		this.show_injured_info = br.ReadUInt32();
		this.show_damage_info = br.ReadUInt32();
		this.can_selected = br.ReadUInt32();
		this.can_talk = br.ReadUInt32();
		this.is_close_up_when_talk = br.ReadUInt32();
		this.can_turn_round = br.ReadUInt32();
		this.check_visible_by_lua = br.ReadUInt32();
		this.character_combo_id = br.ReadUInt32();
		this.file_model = br.ReadUInt32();
		this.file_icon = br.ReadUInt32();
		this.file_wing = br.ReadUInt32();
		this.id_src_monster = br.ReadUInt32();
		this.id_circle = br.ReadInt32();
		this.scale_circle = br.ReadSingle();
		this.hello_text = br.ReadUInt32();
		this.service_using_type = br.ReadInt32();
		this.id_talk_service = br.ReadUInt32();
		this.id_task_out_service = br.ReadUInt32();
		this.id_task_in_service = br.ReadUInt32();
		this.id_transmit_service = br.ReadUInt32();
		this.id_skill_learn_service = br.ReadUInt32();
		this.id_skillpack_learn_service = br.ReadUInt32();
		this.id_recipe_service = br.ReadUInt32();
		this.dungeon_service = br.ReadUInt32();
		this.battle_field_service = br.ReadUInt32();
		this.item_exchange_service = br.ReadUInt32();
		for (int i = 0; i < this.combined_services.Length; i++)
		{
			this.combined_services[i] = br.ReadUInt32();
		}
		// Last field of the record.
		this.id_ai_script = br.ReadInt32();
	}
}
