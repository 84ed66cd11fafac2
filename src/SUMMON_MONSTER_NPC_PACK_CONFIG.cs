/*
 * Describes a summoned monster/NPC pack: count, level mode, lifetime, placement range, angle and
 * direction, follow and exclusivity settings, links to the summoner, the summoner's cast skill,
 * and UI and inheritance options. load_data reads all 28 fields as 4-byte values in declaration
 * order, 112 bytes in all. summon_range is the only float.
 */
using System.IO;

	public class SUMMON_MONSTER_NPC_PACK_CONFIG : DATA_CONFIG
	{
		public SUMMON_MONSTER_NPC_PACK_CONFIG()
		{
		}
		public uint monster_npc_pack_id; 
		public int num; 
		public int level_mode; 
		public int exist_time; 
		public float summon_range; 
		public int summon_range_type; 
		public int summon_range_angle; 
		public int follow_on_summon; 
		public int unsummon_on_logout; 
		public int follow_attack; 
		public int exclusive_mode; 
		/// <summary>
		/// The fields typed uint are read with ReadUInt32, so changing a field's type means
		/// changing its reader call too. Either width is 4 bytes, so the layout stays the same.
		/// </summary>
		public uint is_exclusively_visible; 
		public uint is_show_master_name; 
		public uint link_aggro_to_master; 
		public uint link_kill_to_master; 
		public uint link_pk_mode_to_master; 
		public uint link_combo_to_master; 
		public uint summon_master_cast_skill; 
		public int summon_master_cast_level; 
		public uint is_summon_to_specific_pos; 
		public int summon_category; 
		public int summon_direction_type; 
		public int summon_angle; 
		public uint is_show_extra_ui; 
		public int extra_ui_skill_id; 
		public int extra_ui_icon; 
		public uint is_icon_affects_policy; 
		/// <summary>
		/// summon_prop_inherit_mask is the last value of the record, at offset 108.
		/// </summary>
		public uint summon_prop_inherit_mask; 
		public override void load_data(BinaryReader br)
		{
			this.monster_npc_pack_id =br.ReadUInt32();
			this.num =br.ReadInt32();
			this.level_mode =br.ReadInt32();
			this.exist_time =br.ReadInt32();
			this.summon_range =br.ReadSingle();
			this.summon_range_type =br.ReadInt32();
			this.summon_range_angle =br.ReadInt32();
			this.follow_on_summon =br.ReadInt32();
			this.unsummon_on_logout =br.ReadInt32();
			this.follow_attack =br.ReadInt32();
			this.exclusive_mode =br.ReadInt32();
			this.is_exclusively_visible =br.ReadUInt32();
			this.is_show_master_name =br.ReadUInt32();
			this.link_aggro_to_master =br.ReadUInt32();
			this.link_kill_to_master =br.ReadUInt32();
			this.link_pk_mode_to_master =br.ReadUInt32();
			this.link_combo_to_master =br.ReadUInt32();
			this.summon_master_cast_skill =br.ReadUInt32();
			this.summon_master_cast_level =br.ReadInt32();
			this.is_summon_to_specific_pos =br.ReadUInt32();
			this.summon_category =br.ReadInt32();
			this.summon_direction_type =br.ReadInt32();
			this.summon_angle =br.ReadInt32();
			this.is_show_extra_ui =br.ReadUInt32();
			this.extra_ui_skill_id =br.ReadInt32();
			this.extra_ui_icon =br.ReadInt32();
			this.is_icon_affects_policy =br.ReadUInt32();
			this.summon_prop_inherit_mask =br.ReadUInt32();
		}
	}
