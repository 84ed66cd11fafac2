/*
 * Reads one servant record: quality and paths, level requirement and stone id, initial star and
 * power, base stats each paired with a Single growth value, four skills and a model scale. That is
 * 26 four-byte values, or 104 bytes.
 */
using System.IO;

public class SERVANT_CONFIG : DATA_CONFIG
{
   public class SERVANT_SKILL
   {
      public uint skill_id;
      public int active_req_level;
      public int init_point;
   }

   public int quality;
   public uint icon_path;
   public uint model_path;
   public int req_level;
   public uint stone_id;
   public int init_star;
   public int base_power;
   public int init_attack;
   public float attack_grow;
   public int init_hp;
   public float hp_grow;
   public int init_defense;
   public float defense_grow;
   public SERVANT_CONFIG.SERVANT_SKILL[] skills = new SERVANT_CONFIG.SERVANT_SKILL[4];
   public float model_scale;

   public SERVANT_CONFIG()
   {
   }

   public override void load_data(BinaryReader br)
   {
		this.quality = br.ReadInt32();
		this.icon_path = br.ReadUInt32();
		this.model_path = br.ReadUInt32();
		this.req_level = br.ReadInt32();
		this.stone_id = br.ReadUInt32();
		this.init_star = br.ReadInt32();
		this.base_power = br.ReadInt32();
		this.init_attack = br.ReadInt32();
		this.attack_grow = br.ReadSingle();
		this.init_hp = br.ReadInt32();
		this.hp_grow = br.ReadSingle();
		this.init_defense = br.ReadInt32();
		this.defense_grow = br.ReadSingle();
		// Each load creates four new SERVANT_SKILL objects, each read as skill_id,
		// active_req_level and init_point.
		for (int n = 0; n < this.skills.Length; ++n)
		{
			this.skills[n] = new SERVANT_CONFIG.SERVANT_SKILL();
			this.skills[n].skill_id = br.ReadUInt32();
			this.skills[n].active_req_level = br.ReadInt32();
			this.skills[n].init_point = br.ReadInt32();
		}
		// model_scale follows the skills in the stream, so it is the record's last value.
		this.model_scale = br.ReadSingle();
   }
}
