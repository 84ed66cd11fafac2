/*
 * Describes a summoned mine pack: its id, count, lifetime, float range and logout flag. load_data
 * reads these as five 4-byte values, 20 bytes in all.
 */
using System.IO;

	public class SUMMON_MINE_PACK_CONFIG : DATA_CONFIG
	{
		public SUMMON_MINE_PACK_CONFIG()
		{
		}
		public uint mine_pack_id; 
		public int num; 
		public int exist_time; 
		public float summon_range; 
		public int unsummon_on_logout; 
		public override void load_data(BinaryReader br)
		{
			this.mine_pack_id =br.ReadUInt32();
			this.num =br.ReadInt32();
			this.exist_time =br.ReadInt32();
			this.summon_range =br.ReadSingle();
			this.unsummon_on_logout =br.ReadInt32();
		}
	}
