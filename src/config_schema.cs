/// <summary>
/// Turns fixed-layout binary records into typed config and item objects. Each class overrides
/// load_data from DATA_CONFIG or DATA_ESSENCE and reads its fields from a BinaryReader in a
/// hard-coded sequence. That read sequence, not the declaration order, sets the byte layout. Every
/// array is sized by its field initializer, so a loop reads exactly that many elements whatever
/// count fields in the same record hold. Elements of nested classes are created during loading,
/// while struct elements are filled in place. The reader must sit at the record's start; a short
/// stream makes BinaryReader throw EndOfStreamException, leaving earlier fields already set.
/// </summary>
public class CHARACTER_CLASS_CONFIG : DATA_CONFIG
{
	public uint character_class_id;
	public int attack_skill_id;
	public int attack_range;
	public uint unarmed_normal_attack_skill_id;
	public int permit_second_prof;
	/// <summary>
	/// One block of base and per-level-up stats. Each block is 87 four-byte values, three ints and
	/// 84 floats, so 348 bytes. The six blocks in lvl_prop_data take 2088 bytes.
	/// </summary>
	public class PROF_LVL_PROP
	{
		public int level_required;
		public float hp;
		public float mp;
		public float xp;
		public float min_att;
		public float max_att;
		public float defence;
		public float hit;
		public float evade;
		public float crit_rate;
		public float crit_damage;
		public float anti_crit_rate;
		public float anti_crit_damage;
		/// <summary>
		/// Both arrays hold 15 floats, and their lengths drive the read loops. Changing either 15
		/// shifts every field read after it, including the rest of this block and all later blocks.
		/// </summary>
		public float[] prop_master = new float[15];
		public float[] prop_resist = new float[15];
		public int initial_combat;
		public float lvlup_hp;
		public float lvlup_mp;
		public float lvlup_xp;
		public float lvlup_min_att;
		public float lvlup_max_att;
		public float lvlup_defence;
		public float lvlup_hit;
		public float lvlup_evade;
		public float lvlup_crit_rate;
		public float lvlup_crit_damage;
		public float lvlup_anti_crit_rate;
		public float lvlup_anti_crit_damage;
		/// <summary>
		/// These mirror prop_master and prop_resist, with the same length of 15. They are read
		/// right after lvlup_anti_crit_damage and before lvlup_combat, just as the base arrays sit
		/// between anti_crit_damage and initial_combat.
		/// </summary>
		public float[] lvlup_prop_master = new float[15];
		public float[] lvlup_prop_resist = new float[15];
		public int lvlup_combat;
	}
	/// <summary>
	/// The array starts as six null references. load_data allocates each PROF_LVL_PROP before
	/// filling it, so indexing it before loading yields null.
	/// </summary>
	public PROF_LVL_PROP[] lvl_prop_data = new PROF_LVL_PROP[6];
	public float pierce_att;
	public float direct_att;
	public float damage_rate;
	public float phy_dmg_anti;
	public float magic_dmg_anti;
	public int cure_fix;
	public float cure_rate;
	/// <summary>
	/// hp_gen, mp_gen and xp_gen hold two ints each. They are read as three consecutive pairs, 24
	/// bytes in all, right after cure_rate.
	/// </summary>
	public int[] hp_gen = new int[2];
	public int[] mp_gen = new int[2];
	public int[] xp_gen = new int[2];
	public float smash;
	public float parry;
	public float shell;
	public float penetration;
	public int qte_enter_skill_id;
	/// <summary>
	/// load_data reads this value but does not use it to bound the loop. All six qte_stage entries
	/// are read whatever it holds.
	/// </summary>
	public int qte_stage_num;
	/// <summary>
	/// A 16-byte record: two floats, then two ints. Because QTE_BTN is a struct, a new btns array
	/// already holds six zeroed values, so loading writes their fields in place without allocating.
	/// </summary>
	public struct QTE_BTN
	{
		public float posX;
		public float posY;
		public int show_duration_mill;
		public int show_delay_mill;
	}
	/// <summary>
	/// Six 16-byte buttons followed by two ints, so 104 bytes per stage. The six stages take 624
	/// bytes.
	/// </summary>
	public class QTE_STAGE
	{
		public QTE_BTN[] btns = new QTE_BTN[6];
		public int trigger_skill_id;
		public int valuePerLevel;
	}
	public QTE_STAGE[] qte_stage = new QTE_STAGE[6];
	/// <summary>
	/// A 12-byte struct: two ints and a float. The two entries in shadow_monster_attack_skill take
	/// 24 bytes and are filled in place.
	/// </summary>
	public struct SHADOW_ATK
	{
		public int skill_id;
		public int skill_level;
		public float prob;
	}
	public SHADOW_ATK[] shadow_monster_attack_skill = new SHADOW_ATK[2];
	public uint default_skin_id;
	/// <summary>
	/// Five ints, 20 bytes per entry. The ten entries take 200 bytes.
	/// </summary>
	public class PASSIVE_SKILL
	{
		public int skill_id;
		public int premise_skill_id;
		public int premise_skill_level;
		public int related_skill_id;
		public int related_skill_enhance_lvl;
	}
	public PASSIVE_SKILL[] passive_skill = new PASSIVE_SKILL[10];
	/// <summary>
	/// One int per entry. The five entries take 20 bytes and come straight after the ten
	/// PASSIVE_SKILL entries.
	/// </summary>
	public class INNATE_PASSIVE_SKILL
	{
		public int skillid;
	}
	public INNATE_PASSIVE_SKILL[] innate_passive_skill = new INNATE_PASSIVE_SKILL[5];
	public class BLOOD_SKILL
	{
		public int skill_id;
		public int premise_skill_id;
		public int premise_skill_level;
	}
	/// <summary>
	/// Both counts are read just before blood_skill, but the blood_skill loop ignores them. All 20
	/// three-int entries, 240 bytes, are read whatever the counts hold.
	/// </summary>
	public int blood_skill_stage_num;
	public int blood_skill_rune_num;
	public BLOOD_SKILL[] blood_skill = new BLOOD_SKILL[20];
	/// <summary>
	/// A full record is 3304 bytes. The reads follow the declaration order: five header values, six
	/// level blocks, combat scalars, the gen pairs, the QTE data, shadow attacks, default_skin_id,
	/// then the three skill tables. Calling load_data again replaces every class element with a new
	/// object.
	/// </summary>
	public override void load_data(System.IO.BinaryReader br)
	{
		character_class_id = br.ReadUInt32();
		attack_skill_id = br.ReadInt32();
		attack_range = br.ReadInt32();
		unarmed_normal_attack_skill_id = br.ReadUInt32();
		permit_second_prof = br.ReadInt32();
		// Each level block is allocated and then filled. The inner braces only open a scope and
		// change nothing.
		for (int i = 0; i < lvl_prop_data.Length; i++)
		{
			lvl_prop_data[i] = new PROF_LVL_PROP();
			{
				lvl_prop_data[i].level_required = br.ReadInt32();
				lvl_prop_data[i].hp = br.ReadSingle();
				lvl_prop_data[i].mp = br.ReadSingle();
				lvl_prop_data[i].xp = br.ReadSingle();
				lvl_prop_data[i].min_att = br.ReadSingle();
				lvl_prop_data[i].max_att = br.ReadSingle();
				lvl_prop_data[i].defence = br.ReadSingle();
				lvl_prop_data[i].hit = br.ReadSingle();
				lvl_prop_data[i].evade = br.ReadSingle();
				lvl_prop_data[i].crit_rate = br.ReadSingle();
				lvl_prop_data[i].crit_damage = br.ReadSingle();
				lvl_prop_data[i].anti_crit_rate = br.ReadSingle();
				lvl_prop_data[i].anti_crit_damage = br.ReadSingle();
				// The two 15-float arrays fall between anti_crit_damage and initial_combat in the
				// stream, so they must stay in this position.
				for (int j = 0; j < lvl_prop_data[i].prop_master.Length; j++)
				{
					lvl_prop_data[i].prop_master[j] = br.ReadSingle();
				}
				for (int j = 0; j < lvl_prop_data[i].prop_resist.Length; j++)
				{
					lvl_prop_data[i].prop_resist[j] = br.ReadSingle();
				}
				lvl_prop_data[i].initial_combat = br.ReadInt32();
				lvl_prop_data[i].lvlup_hp = br.ReadSingle();
				lvl_prop_data[i].lvlup_mp = br.ReadSingle();
				lvl_prop_data[i].lvlup_xp = br.ReadSingle();
				lvl_prop_data[i].lvlup_min_att = br.ReadSingle();
				lvl_prop_data[i].lvlup_max_att = br.ReadSingle();
				lvl_prop_data[i].lvlup_defence = br.ReadSingle();
				lvl_prop_data[i].lvlup_hit = br.ReadSingle();
				lvl_prop_data[i].lvlup_evade = br.ReadSingle();
				lvl_prop_data[i].lvlup_crit_rate = br.ReadSingle();
				lvl_prop_data[i].lvlup_crit_damage = br.ReadSingle();
				lvl_prop_data[i].lvlup_anti_crit_rate = br.ReadSingle();
				lvl_prop_data[i].lvlup_anti_crit_damage = br.ReadSingle();
				for (int j = 0; j < lvl_prop_data[i].lvlup_prop_master.Length; j++)
				{
					lvl_prop_data[i].lvlup_prop_master[j] = br.ReadSingle();
				}
				for (int j = 0; j < lvl_prop_data[i].lvlup_prop_resist.Length; j++)
				{
					lvl_prop_data[i].lvlup_prop_resist[j] = br.ReadSingle();
				}
				lvl_prop_data[i].lvlup_combat = br.ReadInt32();
			}
		}
		pierce_att = br.ReadSingle();
		direct_att = br.ReadSingle();
		damage_rate = br.ReadSingle();
		phy_dmg_anti = br.ReadSingle();
		magic_dmg_anti = br.ReadSingle();
		cure_fix = br.ReadInt32();
		cure_rate = br.ReadSingle();
		for (int i = 0; i < hp_gen.Length; i++)
		{
			hp_gen[i] = br.ReadInt32();
		}
		for (int i = 0; i < mp_gen.Length; i++)
		{
			mp_gen[i] = br.ReadInt32();
		}
		for (int i = 0; i < xp_gen.Length; i++)
		{
			xp_gen[i] = br.ReadInt32();
		}
		smash = br.ReadSingle();
		parry = br.ReadSingle();
		shell = br.ReadSingle();
		penetration = br.ReadSingle();
		qte_enter_skill_id = br.ReadInt32();
		qte_stage_num = br.ReadInt32();
		// For each stage, all six buttons are read first (posX, posY, show_duration_mill,
		// show_delay_mill each), then trigger_skill_id and valuePerLevel.
		for (int i = 0; i < qte_stage.Length; i++)
		{
			qte_stage[i] = new QTE_STAGE();
			{
				for (int j = 0; j < qte_stage[i].btns.Length; j++)
				{
					// Assigning through qte_stage[i].btns[j] changes the struct stored in the
					// array itself. Copying the element into a local variable and setting that
					// copy would leave the array unchanged.
					qte_stage[i].btns[j].posX = br.ReadSingle();
					qte_stage[i].btns[j].posY = br.ReadSingle();
					qte_stage[i].btns[j].show_duration_mill = br.ReadInt32();
					qte_stage[i].btns[j].show_delay_mill = br.ReadInt32();
				}
				qte_stage[i].trigger_skill_id = br.ReadInt32();
				qte_stage[i].valuePerLevel = br.ReadInt32();
			}
		}
		// The SHADOW_ATK structs are written in place, as with the QTE buttons. No allocation is
		// needed.
		for (int i = 0; i < shadow_monster_attack_skill.Length; i++)
		{
			shadow_monster_attack_skill[i].skill_id = br.ReadInt32();
			shadow_monster_attack_skill[i].skill_level = br.ReadInt32();
			shadow_monster_attack_skill[i].prob = br.ReadSingle();
		}
		default_skin_id = br.ReadUInt32();
		for (int i = 0; i < passive_skill.Length; i++)
		{
			passive_skill[i] = new PASSIVE_SKILL();
			{
				passive_skill[i].skill_id = br.ReadInt32();
				passive_skill[i].premise_skill_id = br.ReadInt32();
				passive_skill[i].premise_skill_level = br.ReadInt32();
				passive_skill[i].related_skill_id = br.ReadInt32();
				passive_skill[i].related_skill_enhance_lvl = br.ReadInt32();
			}
		}
		for (int i = 0; i < innate_passive_skill.Length; i++)
		{
			innate_passive_skill[i] = new INNATE_PASSIVE_SKILL();
			{
				innate_passive_skill[i].skillid = br.ReadInt32();
			}
		}
		blood_skill_stage_num = br.ReadInt32();
		blood_skill_rune_num = br.ReadInt32();
		for (int i = 0; i < blood_skill.Length; i++)
		{
			blood_skill[i] = new BLOOD_SKILL();
			{
				blood_skill[i].skill_id = br.ReadInt32();
				blood_skill[i].premise_skill_id = br.ReadInt32();
				blood_skill[i].premise_skill_level = br.ReadInt32();
			}
		}
	}
}
/// <summary>
/// For each stat, the point array is one element longer than its probability array. hp, mp,
/// dmg_max, dmg_var and def use 6 and 5 entries; hit and jouk use 4 and 3. The whole record is 38
/// ints and 31 floats, 276 bytes.
/// </summary>
public class EQUIPMENT_PROPERTY_RANDOM_CONFIG : DATA_CONFIG
{
	public int[] hp_point = new int[6];
	public float[] hp_range_prob = new float[5];
	public int[] mp_point = new int[6];
	public float[] mp_range_prob = new float[5];
	public int[] dmg_max_point = new int[6];
	public float[] dmg_max_range_prob = new float[5];
	public int[] dmg_var_point = new int[6];
	public float[] dmg_var_range_prob = new float[5];
	public int[] def_point = new int[6];
	public float[] def_range_prob = new float[5];
	public int[] hit_point = new int[4];
	public float[] hit_range_prob = new float[3];
	public int[] jouk_point = new int[4];
	public float[] jouk_range_prob = new float[3];
	/// <summary>
	/// Stat by stat, in declaration order, the point array is read first and then its probability
	/// array. Resizing any array shifts every stat read after it.
	/// </summary>
	public override void load_data(System.IO.BinaryReader br)
	{
		for (int i = 0; i < hp_point.Length; i++)
		{
			hp_point[i] = br.ReadInt32();
		}
		for (int i = 0; i < hp_range_prob.Length; i++)
		{
			hp_range_prob[i] = br.ReadSingle();
		}
		for (int i = 0; i < mp_point.Length; i++)
		{
			mp_point[i] = br.ReadInt32();
		}
		for (int i = 0; i < mp_range_prob.Length; i++)
		{
			mp_range_prob[i] = br.ReadSingle();
		}
		for (int i = 0; i < dmg_max_point.Length; i++)
		{
			dmg_max_point[i] = br.ReadInt32();
		}
		for (int i = 0; i < dmg_max_range_prob.Length; i++)
		{
			dmg_max_range_prob[i] = br.ReadSingle();
		}
		for (int i = 0; i < dmg_var_point.Length; i++)
		{
			dmg_var_point[i] = br.ReadInt32();
		}
		for (int i = 0; i < dmg_var_range_prob.Length; i++)
		{
			dmg_var_range_prob[i] = br.ReadSingle();
		}
		for (int i = 0; i < def_point.Length; i++)
		{
			def_point[i] = br.ReadInt32();
		}
		for (int i = 0; i < def_range_prob.Length; i++)
		{
			def_range_prob[i] = br.ReadSingle();
		}
		for (int i = 0; i < hit_point.Length; i++)
		{
			hit_point[i] = br.ReadInt32();
		}
		for (int i = 0; i < hit_range_prob.Length; i++)
		{
			hit_range_prob[i] = br.ReadSingle();
		}
		for (int i = 0; i < jouk_point.Length; i++)
		{
			jouk_point[i] = br.ReadInt32();
		}
		for (int i = 0; i < jouk_range_prob.Length; i++)
		{
			jouk_range_prob[i] = br.ReadSingle();
		}
	}
}
/// <summary>
/// A flat table of 200 ints, 800 bytes, read in index order.
/// </summary>
public class LEVEL_ADAPT_WEIGHT_CONFIG : DATA_CONFIG
{
	public int[] weight = new int[200];
	public override void load_data(System.IO.BinaryReader br)
	{
		for (int i = 0; i < weight.Length; i++)
		{
			weight[i] = br.ReadInt32();
		}
	}
}
/// <summary>
/// A full record is 216 bytes. Fields are read in exactly their declared order, with the three
/// struct arrays read where they are declared.
/// </summary>
public class MOUNT_CONFIG : DATA_CONFIG
{
	public int mount_quality;
	public uint file_model;
	public uint file_icon;
	public uint prof_mask;
	public float mount_height;
	public int is_attacking_rideoff;
	public int is_attacked_rideoff;
	public int stand_type;
	public uint unlock_stage;
	public uint activate_effect_stage;
	/// <summary>
	/// An 8-byte pair of uints. The two entries are filled in place because UnLockItem is a struct.
	/// </summary>
	public struct UnLockItem
	{
		public uint unlock_req_item_tid;
		public uint unlock_req_item_num;
	}
	public UnLockItem[] unlock_req_item = new UnLockItem[2];
	public uint is_relate_servant;
	/// <summary>
	/// Three uints, 12 bytes per entry. The three entries take 36 bytes and follow
	/// is_relate_servant.
	/// </summary>
	public struct ServantData
	{
		public uint unlock_req_servant_tid;
		public uint unlock_req_servant_level;
		public uint unlock_req_servant_star;
	}
	public ServantData[] unlock_req_servant = new ServantData[3];
	public uint unlock_req_mount_num;
	public uint unlock_req_mount_task_id1;
	public uint unlock_req_mount_task_finish_times1;
	public uint unlock_req_mount_task_id2;
	public uint unlock_req_mount_task_finish_times2;
	/// <summary>
	/// 20 uints, 80 bytes, read between unlock_req_mount_task_finish_times2 and
	/// is_unlock_broadcast.
	/// </summary>
	public uint[] stage_mount_ids = new uint[20];
	public uint is_unlock_broadcast;
	public uint min_broadcast_stage;
	public uint time_limit_active_task_tid;
	public uint time_limit_active_task_cnt;
	public uint time_limit;
	public override void load_data(System.IO.BinaryReader br)
	{
		mount_quality = br.ReadInt32();
		file_model = br.ReadUInt32();
		file_icon = br.ReadUInt32();
		prof_mask = br.ReadUInt32();
		mount_height = br.ReadSingle();
		is_attacking_rideoff = br.ReadInt32();
		is_attacked_rideoff = br.ReadInt32();
		stand_type = br.ReadInt32();
		unlock_stage = br.ReadUInt32();
		activate_effect_stage = br.ReadUInt32();
		for (int i = 0; i < unlock_req_item.Length; i++)
		{
			unlock_req_item[i].unlock_req_item_tid = br.ReadUInt32();
			unlock_req_item[i].unlock_req_item_num = br.ReadUInt32();
		}
		is_relate_servant = br.ReadUInt32();
		for (int i = 0; i < unlock_req_servant.Length; i++)
		{
			unlock_req_servant[i].unlock_req_servant_tid = br.ReadUInt32();
			unlock_req_servant[i].unlock_req_servant_level = br.ReadUInt32();
			unlock_req_servant[i].unlock_req_servant_star = br.ReadUInt32();
		}
		unlock_req_mount_num = br.ReadUInt32();
		unlock_req_mount_task_id1 = br.ReadUInt32();
		unlock_req_mount_task_finish_times1 = br.ReadUInt32();
		unlock_req_mount_task_id2 = br.ReadUInt32();
		unlock_req_mount_task_finish_times2 = br.ReadUInt32();
		for (int i = 0; i < stage_mount_ids.Length; i++)
		{
			stage_mount_ids[i] = br.ReadUInt32();
		}
		is_unlock_broadcast = br.ReadUInt32();
		min_broadcast_stage = br.ReadUInt32();
		time_limit_active_task_tid = br.ReadUInt32();
		time_limit_active_task_cnt = br.ReadUInt32();
		time_limit = br.ReadUInt32();
	}
}
/// <summary>
/// A full record is 280 bytes: four scalars, eight 28-byte attribute entries, then ten
/// break-related scalars.
/// </summary>
public class MOUNT_STAGE_CONFIG : DATA_CONFIG
{
	/// <summary>
	/// The eight named members take values 0 to 7, and ATTR_NUM is 8, the same as the length of
	/// attrs. So every named value fits an index of that array.
	/// </summary>
	public enum MOUNT_ATTR
	{
		DMG_ATTR,
		DEF_ATTR,
		HP_ATTR,
		HIT_ATTR,
		DODGE_ATTR,
		CRIT_ATTR,
		ANTICRIT_ATTR,
		PIERCE_ATTR,
		ATTR_NUM
	}
	/// <summary>
	/// Seven four-byte fields, 28 bytes. They are read in the order declared here.
	/// </summary>
	public struct MountAttrData
	{
		public uint is_open_attr;
		public int attr_base;
		public int fight_power_base;
		public int incr_attr_each_up;
		public int incr_power_each_up;
		public uint star_config_id;
		public int star_max_num;
	}
	public float speed;
	public uint up_star_need_money;
	public int up_star_need_item_id;
	public int up_star_need_item_num;
	public MountAttrData[] attrs = new MountAttrData[8];
	public uint can_break;
	public int break_next_req_level;
	public int break_next_req_power;
	public uint break_next_need_item_id;
	public int break_next_need_item_num;
	public float break_success_ratio;
	public uint break_next_need_money;
	public int break_bless_top;
	public int break_failed_get_bless_downlimit;
	public int break_failed_get_bless_uplimit;
	public override void load_data(System.IO.BinaryReader br)
	{
		speed = br.ReadSingle();
		up_star_need_money = br.ReadUInt32();
		up_star_need_item_id = br.ReadInt32();
		up_star_need_item_num = br.ReadInt32();
		// The eight structs are filled in place, field by field. Each entry is read completely
		// before the next one starts.
		for (int i = 0; i < attrs.Length; i++)
		{
			attrs[i].is_open_attr = br.ReadUInt32();
			attrs[i].attr_base = br.ReadInt32();
			attrs[i].fight_power_base = br.ReadInt32();
			attrs[i].incr_attr_each_up = br.ReadInt32();
			attrs[i].incr_power_each_up = br.ReadInt32();
			attrs[i].star_config_id = br.ReadUInt32();
			attrs[i].star_max_num = br.ReadInt32();
		}
		can_break = br.ReadUInt32();
		break_next_req_level = br.ReadInt32();
		break_next_req_power = br.ReadInt32();
		break_next_need_item_id = br.ReadUInt32();
		break_next_need_item_num = br.ReadInt32();
		break_success_ratio = br.ReadSingle();
		break_next_need_money = br.ReadUInt32();
		break_bless_top = br.ReadInt32();
		break_failed_get_bless_downlimit = br.ReadInt32();
		break_failed_get_bless_uplimit = br.ReadInt32();
	}
}
/// <summary>
/// Ten floats, 40 bytes, read in index order.
/// </summary>
public class MOUNT_STAR_CONFIG : DATA_CONFIG
{
	public float[] up_star_ratio = new float[10];
	public override void load_data(System.IO.BinaryReader br)
	{
		for (int i = 0; i < up_star_ratio.Length; i++)
		{
			up_star_ratio[i] = br.ReadSingle();
		}
	}
}
/// <summary>
/// A full record is 45 four-byte values, 180 bytes. The read order differs from the declaration
/// order because of id_prop_storage.
/// </summary>
public class EQUIPMENT_ESSENCE : DATA_ESSENCE
{
	public uint equip_type;
	public uint equip_mask;
	public uint file_model_male;
	public uint file_model_female;
	public uint file_model_male_l;
	public uint file_model_female_l;
	public int skin_id;
	public uint is_can_change_color;
	public uint show_suit_flag;
	public int level;
	public uint character_combo_id;
	public uint require_gender;
	public int require_level;
	public int hp;
	public int mp;
	public int min_dmg;
	public int max_dmg;
	public int defence;
	public int hit;
	public int dodge;
	public int fight_power;
	/// <summary>
	/// This array is declared after fight_power but read after refine_slot_money. Moving the loop
	/// would misplace six uints and every field after them.
	/// </summary>
	public uint[] id_prop_storage = new uint[6];
	public int prop_ran_id;
	public int addon_num;
	public uint refine_slot_id;
	public uint refine_slot_num;
	public uint random_all_id;
	public uint random_all_num;
	public uint refine_slot_money;
	public uint id_spe_prop_storate;
	public uint id_suit_conf;
	public uint gem_slot_num;
	public uint id_gem_slot_type_rand_conf;
	public uint max_enhance_level;
	public uint ext_ID;
	public uint id_enhance_data_conf;
	public uint compose_conf_id;
	public uint money_compose;
	public uint decompose_conf_id;
	public uint money_decompose;
    public override void load_data(System.IO.BinaryReader br)
    {
        equip_type = br.ReadUInt32();
        equip_mask = br.ReadUInt32();
        file_model_male = br.ReadUInt32();
        file_model_female = br.ReadUInt32();
        file_model_male_l = br.ReadUInt32();
        file_model_female_l = br.ReadUInt32();
        skin_id = br.ReadInt32();
        is_can_change_color = br.ReadUInt32();
        show_suit_flag = br.ReadUInt32();
        level = br.ReadInt32();
        character_combo_id = br.ReadUInt32();
        require_gender = br.ReadUInt32();
        require_level = br.ReadInt32();
        hp = br.ReadInt32();
        mp = br.ReadInt32();
        min_dmg = br.ReadInt32();
        max_dmg = br.ReadInt32();
        defence = br.ReadInt32();
        hit = br.ReadInt32();
        dodge = br.ReadInt32();
        fight_power = br.ReadInt32();
        prop_ran_id = br.ReadInt32();
        addon_num = br.ReadInt32();
        refine_slot_id = br.ReadUInt32();
        refine_slot_num = br.ReadUInt32();
        random_all_id = br.ReadUInt32();
        random_all_num = br.ReadUInt32();
        refine_slot_money = br.ReadUInt32();
        // Six uints follow refine_slot_money. id_spe_prop_storate comes right after them.
        for (int i = 0; i < id_prop_storage.Length; i++) 
        {
            id_prop_storage[i] = br.ReadUInt32();
        }
        id_spe_prop_storate = br.ReadUInt32();
        id_suit_conf = br.ReadUInt32();
        gem_slot_num = br.ReadUInt32();
        id_gem_slot_type_rand_conf = br.ReadUInt32();
        max_enhance_level = br.ReadUInt32();
        ext_ID = br.ReadUInt32();
        id_enhance_data_conf = br.ReadUInt32();
        compose_conf_id = br.ReadUInt32();
        money_compose = br.ReadUInt32();
        decompose_conf_id = br.ReadUInt32();
        money_decompose = br.ReadUInt32();
    }
};
/// <summary>
/// Six equip_parts uints, then five active_addon_id uints, 44 bytes in all.
/// </summary>
public class SUITE_CONFIG : DATA_CONFIG
{
	public uint[] equip_parts = new uint[6];
	public uint[] active_addon_id = new uint[5];
	public override void load_data(System.IO.BinaryReader br)
	{
		for (int i = 0; i < equip_parts.Length; i++)
		{
			equip_parts[i] = br.ReadUInt32();
		}
		for (int i = 0; i < active_addon_id.Length; i++)
		{
			active_addon_id[i] = br.ReadUInt32();
		}
	}
}

/// <summary>
/// A full record is 2188 bytes: six scalars (24), eight special items (96), five num_probability
/// floats (20) and 128 drop items (2048).
/// </summary>
public class DROPTABLE_CONFIG : DATA_CONFIG
{
	public uint is_fix_by_level;
	public int instance_difficulty;
	public struct SPECIAL_DROP_ITEM
	{
		public uint item_id;
		public int item_num;
		public float probability;
	}
	public SPECIAL_DROP_ITEM[] special_items = new SPECIAL_DROP_ITEM[8];
	public float[] num_probability = new float[5];
	public float bound_ratio;
	public float team_bound_ratio;
	public int is_fix_by_prof;
	public float ratio_by_prof;
	/// <summary>
	/// A 16-byte struct. It carries a prof int that SPECIAL_DROP_ITEM lacks, so the two item types
	/// cannot share a read loop.
	/// </summary>
	public struct DROP_ITEM
	{
		public uint item_id;
		public int prof;
		public int item_num;
		public float probability;
	}
	public DROP_ITEM[] drop_items = new DROP_ITEM[128];
	public override void load_data(System.IO.BinaryReader br)
	{
		// bound_ratio, team_bound_ratio, is_fix_by_prof and ratio_by_prof are declared after
		// special_items and num_probability, but they are read before them, right after the first
		// two scalars.
		is_fix_by_level = br.ReadUInt32();
		instance_difficulty = br.ReadInt32();
		bound_ratio = br.ReadSingle();
		team_bound_ratio = br.ReadSingle();
		is_fix_by_prof = br.ReadInt32();
		ratio_by_prof = br.ReadSingle();
		for (int i = 0; i < special_items.Length; i++)
		{
			special_items[i].item_id = br.ReadUInt32();
			special_items[i].item_num = br.ReadInt32();
			special_items[i].probability = br.ReadSingle();
		}
		for (int i = 0; i < num_probability.Length; i++)
		{
			num_probability[i] = br.ReadSingle();
		}
		// All 128 slots are read, 2048 bytes, even if only some hold items. Each struct is filled
		// in place.
		for (int i = 0; i < drop_items.Length; i++)
		{
			drop_items[i].item_id = br.ReadUInt32();
			drop_items[i].prof = br.ReadInt32();
			drop_items[i].item_num = br.ReadInt32();
			drop_items[i].probability = br.ReadSingle();
		}
	}
}

public class LOTTERY_CONFIG : DATA_CONFIG
{
    public int require_level;
    public int cost_type;
    public int cost_id;
    // 博饼一次消耗数目
    public int cost_one_time;
    // 博饼十次消耗数目
    public int cost_ten_time;
    // 博饼保底一次获得的道具id及数目
    public int fix_award_one_id;
    public int fix_award_one_num;
    // 博饼保底十次获得的道具id及数目
    public int fix_award_ten_id;
    public int fix_award_ten_num;
    // 博饼的额外奖励
    public class ProfessionAward
    {
        public int prof_mask;
        public int award_first_one_time_id;
        public int award_firt_one_time_num;
        /// <summary>
        /// Reads 12 bytes in declaration order. It is a plain method, not an override, and the
        /// outer load_data calls it after creating each element.
        /// </summary>
        public void load_data(System.IO.BinaryReader br)
        {
            prof_mask = br.ReadInt32();
            award_first_one_time_id = br.ReadInt32();
            award_firt_one_time_num = br.ReadInt32();
        }
    }
    /// <summary>
    /// Five profession entries, 60 bytes, read after fix_award_ten_num and before
    /// award_first_ten_time_id.
    /// </summary>
    public ProfessionAward[] award_first_one_time = new ProfessionAward[5];
    public int award_first_ten_time_id;
    public int award_first_ten_time_num;
    // 博饼的广播内容ID
    public uint boardcast_text_id;
    public class Award
    {
        // 打到随机概率组合
        public int group_id;
        public int type;
        public uint tid;
        public int num;
        public float prob;
        public int min_level_required;
        public int max_level_required;
        // 表现类型
        public int show_quality;
        // 赋能/特效
        public int effect_type;
        // 广播文本
        public uint broadcast_text_id;
        // 职业标记
        public uint prof_mask;
        /// <summary>
        /// Reads the eleven fields in declaration order: nine ints or uints and one float at the
        /// fifth position, 44 bytes.
        /// </summary>
        public void load_data(System.IO.BinaryReader br)
        {
            group_id = br.ReadInt32();
            type = br.ReadInt32();
            tid = br.ReadUInt32();
            num = br.ReadInt32();
            prob = br.ReadSingle();
            min_level_required = br.ReadInt32();
            max_level_required = br.ReadInt32();
            show_quality = br.ReadInt32();
            effect_type = br.ReadInt32();
            broadcast_text_id = br.ReadUInt32();
            prof_mask = br.ReadUInt32();
        }
    }
    /// <summary>
    /// 400 entries of 44 bytes make 17600 bytes, most of the 17708-byte record. Each element is
    /// null until load_data creates it.
    /// </summary>
    public Award[] awards = new Award[400];
	public override void load_data(System.IO.BinaryReader br)
	{
        require_level = br.ReadInt32();
        cost_type = br.ReadInt32();
        cost_id = br.ReadInt32();
        cost_one_time = br.ReadInt32();
        cost_ten_time = br.ReadInt32();
        fix_award_one_id = br.ReadInt32();
        fix_award_one_num = br.ReadInt32();
        fix_award_ten_id = br.ReadInt32();
        fix_award_ten_num = br.ReadInt32();
        // Each element is allocated and then reads its own fields, so the nested load_data methods
        // consume the stream in sequence.
        for (int i = 0; i < award_first_one_time.Length; ++i) {
            award_first_one_time[i] = new ProfessionAward();
            award_first_one_time[i].load_data(br);
        }
        award_first_ten_time_id = br.ReadInt32();
        award_first_ten_time_num = br.ReadInt32();
        boardcast_text_id = br.ReadUInt32();
        for (int i = 0; i < awards.Length; ++i) {
            awards[i] = new Award();
            awards[i].load_data(br);
        }
	}
}

/// <summary>
/// Two four-byte values, 8 bytes.
/// </summary>
public class MOUNT_TRANS_CARD_ESSENCE : DATA_ESSENCE
{
	public uint mount_id;
	public int mount_stage;
    public override void load_data(System.IO.BinaryReader br)
	{
	    mount_id = br.ReadUInt32();
	    mount_stage = br.ReadInt32();
	}
};

public class GIFT_BAG_ESSENCE : DATA_ESSENCE
{
    /// <summary>
    /// The record carries no field the client reads.
    /// </summary>
    public override void load_data(System.IO.BinaryReader br)
    {
    }
};

public class SKILLMATTER_ESSENCE : DATA_ESSENCE
{
    /// <summary>
    /// The record carries no field the client reads.
    /// </summary>
    public override void load_data(System.IO.BinaryReader br)
    {
    }
};

public class TASKDICE_ESSENCE : DATA_ESSENCE
{
    /// <summary>
    /// The record carries no field the client reads.
    /// </summary>
    public override void load_data(System.IO.BinaryReader br)
    {
    }
};

/// <summary>
/// A full record is 200 bytes: five four-byte scalars, then fifteen 12-byte Upgrade entries.
/// </summary>
public class ENHANCE_ITEM_ESSENCE : DATA_ESSENCE
{
	public uint equip_mask;
	public int equip_lv_min;
	public int equip_lv_max;
	public int enhance_lv_min;
	public int enhance_lv_max;
	public class Upgrade
	{
		public float prob;
		public int gold;
		public uint fail_lv_drop;
	}
	/// <summary>
	/// No access modifier is given, so the array is private to this class.
	/// </summary>
	Upgrade[] upgrades = new Upgrade[15];
	public override void load_data(System.IO.BinaryReader br)
	{
	    equip_mask = br.ReadUInt32();
	    equip_lv_min = br.ReadInt32();
	    equip_lv_max = br.ReadInt32();
	    enhance_lv_min = br.ReadInt32();
	    enhance_lv_max = br.ReadInt32();
        // Each Upgrade is a class, so it is created before its float and two ints are read.
        for (int i = 0; i < upgrades.Length; i++)
        {
            upgrades[i] = new Upgrade();
            upgrades[i].prob = br.ReadSingle();
            upgrades[i].gold = br.ReadInt32();
            upgrades[i].fail_lv_drop = br.ReadUInt32();
        }
	}
};

/// <summary>
/// A single float, 4 bytes.
/// </summary>
public class LUCKY_STONE_ESSENCE : DATA_ESSENCE
{
    public float ratio;
    public override void load_data(System.IO.BinaryReader br)
    {
        ratio = br.ReadSingle();
    }
};

/// <summary>
/// 18 four-byte values, 72 bytes. They are read in the order declared here.
/// </summary>
public class GEM_ESSENCE : DATA_ESSENCE
{
    public uint equip_mask;
    public int add_on_id;
    public int gem_lvl;
    public int equip_lvl_up;		
    public int equip_lvl_down;
    public int compose_lvl_lmt;
    public int gem_type;
    public int composed_id;
    public int compose_need_id;
    public int compose_need_count;
    public int compose_need_essence;
    public int compose_need_money;
    public int inlay_lvl_lmt;
    public int inlay_lvl_money;
    public int uninlay_lvl_money;
    public int item_pick_sound;
    public int item_drop_sound;
    public uint level_icon;
    public override void load_data(System.IO.BinaryReader br)
    {
        equip_mask = br.ReadUInt32();
        add_on_id = br.ReadInt32();
        gem_lvl = br.ReadInt32();
        equip_lvl_up = br.ReadInt32();
        equip_lvl_down = br.ReadInt32();
        compose_lvl_lmt = br.ReadInt32();
        gem_type = br.ReadInt32();
        composed_id = br.ReadInt32();
        compose_need_id = br.ReadInt32();
        compose_need_count = br.ReadInt32();
        compose_need_essence = br.ReadInt32();
        compose_need_money = br.ReadInt32();
        inlay_lvl_lmt = br.ReadInt32();
        inlay_lvl_money = br.ReadInt32();
        uninlay_lvl_money = br.ReadInt32();
        item_pick_sound = br.ReadInt32();
        item_drop_sound = br.ReadInt32();
        level_icon = br.ReadUInt32();
    }
};

public class COMMON_MATERIAL_ESSENCE : DATA_ESSENCE
{
    /// <summary>
    /// Reads nothing, so the reader's position is left where it was.
    /// </summary>
    public override void load_data(System.IO.BinaryReader br)
    {
    }
};
