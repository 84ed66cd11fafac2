/*
 * Holds one battlefield's scoring, experience and reward settings, filled by load_data from a
 * binary stream. load_data reads every field as a fixed-width value in declaration order, so the
 * record is always 208 bytes: 24 for the six leading ints, 64 for four 16-byte monster entries, 48
 * for four 12-byte mine entries, 8 for base_exp, 20 for the int and four floats, 4 for
 * award_item_tid and 40 for five award pairs.
 */
using System.IO;

	public class BATTLE_FIELD_CONFIG : DATA_CONFIG
	{
		public struct monster_info
		{
			public int monster_tid; 
			public float damage_monster_coef; 
			public int kill_monster_score; 
			public int kill_monster_faction_score; 
		}
		public struct mine_info
		{
			public int mine_tid; 
			public int gather_mine_score; 
			public int gather_mine_faction_score; 
		}
		public struct award_info
		{
			public int threshold; 
			public int award_item_num; 
		}
		public BATTLE_FIELD_CONFIG()
		{
		}
		public int instance_id; 
		public int win_score; 
		public int killer_score; 
		public int killer_faction_score; 
		public int assist_score; 
		public int assist_faction_score; 
		/// <summary>
		/// Fixed at four slots; load_data reads exactly this many entries, so changing the size
		/// changes the record layout.
		/// </summary>
		public monster_info[] monster_infos = new monster_info[4]; 
		public mine_info[] mine_infos = new mine_info[4]; 
		public long base_exp; 
		public int exp_fix_config; 
		public float win_exp_coef; 
		public float lose_exp_coef; 
		public float win_item_coef; 
		public float lose_item_coef; 
		public int award_item_tid; 
		public award_info[] award_infos = new award_info[5]; 
		public override void load_data(BinaryReader br)
		{
			this.instance_id =br.ReadInt32();
			this.win_score =br.ReadInt32();
			this.killer_score =br.ReadInt32();
			this.killer_faction_score =br.ReadInt32();
			this.assist_score =br.ReadInt32();
			this.assist_faction_score =br.ReadInt32();
			// The struct slots already exist once the array is created, so each entry is written
			// in place through its index and no instance is built.
			for (int i = 0; i < this.monster_infos.Length ; i++) 
			{
				this.monster_infos[i].monster_tid =br.ReadInt32();
				this.monster_infos[i].damage_monster_coef =br.ReadSingle();
				this.monster_infos[i].kill_monster_score =br.ReadInt32();
				this.monster_infos[i].kill_monster_faction_score =br.ReadInt32();
			}
			for (int i = 0; i < this.mine_infos.Length ; i++) 
			{
				this.mine_infos[i].mine_tid =br.ReadInt32();
				this.mine_infos[i].gather_mine_score =br.ReadInt32();
				this.mine_infos[i].gather_mine_faction_score =br.ReadInt32();
			}
			// base_exp is the only 8-byte field in the record and is read with ReadInt64.
			this.base_exp =br.ReadInt64();
			this.exp_fix_config =br.ReadInt32();
			this.win_exp_coef =br.ReadSingle();
			this.lose_exp_coef =br.ReadSingle();
			this.win_item_coef =br.ReadSingle();
			this.lose_item_coef =br.ReadSingle();
			this.award_item_tid =br.ReadInt32();
			for (int i = 0; i < this.award_infos.Length ; i++) 
			{
				this.award_infos[i].threshold =br.ReadInt32();
				this.award_infos[i].award_item_num =br.ReadInt32();
			}
		}
	}
