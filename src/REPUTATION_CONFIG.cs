/*
 * Loads a 5 × 5 grid of reputation sections and then 64 reputation entries from one record. The
 * grid comes first at 25 × 12 = 300 bytes, then the entries at 64 × 36 = 2,304 bytes, for 2,604 in
 * all.
 */
using System.IO;

	public class REPUTATION_CONFIG : DATA_CONFIG
	{
		public class InnerData
		{
			public uint sec_name_id; 
			public int sec_min; 
			public int sec_max; 
		}
		public class SectionData
		{
			public InnerData[] data = new InnerData[5]; 
		}
		public REPUTATION_CONFIG()
		{
		}
		public SectionData[] section_data = new SectionData[5]; 
		public override void load_data(BinaryReader br)
		{
			for (int i = 0; i < this.section_data.Length; i++) 
			{
				// SectionData and InnerData are classes, so each must be created before its fields
				// can be set; the nested arrays otherwise hold nulls.
				this.section_data[i] = new SectionData() ;
				for (int j = 0; j < this.section_data[i].data.Length; j++) 
				{
					this.section_data[i].data[j] = new InnerData() ;
					this.section_data[i].data[j].sec_name_id =br.ReadUInt32();
					this.section_data[i].data[j].sec_min =br.ReadInt32();
					this.section_data[i].data[j].sec_max =br.ReadInt32();
				}
			}
			// reputation_data is declared below this method, but its field initializer has already
			// created 64 zeroed structs by the time load_data runs, so each entry is filled in
			// place.
			for (int i = 0; i < this.reputation_data.Length; i++) 
			{
				this.reputation_data[i].repu_name_id =br.ReadUInt32();
				this.reputation_data[i].repu_info =br.ReadUInt32();
				this.reputation_data[i].repu_init =br.ReadInt32();
				this.reputation_data[i].repu_min =br.ReadInt32();
				this.reputation_data[i].repu_max =br.ReadInt32();
				this.reputation_data[i].repu_show_num =br.ReadInt32();
				this.reputation_data[i].repu_pic =br.ReadUInt32();
				this.reputation_data[i].repu_icon =br.ReadUInt32();
				this.reputation_data[i].repu_class =br.ReadInt32();
			}
		}
		public struct ReputaionData
		{
			public uint repu_name_id; 
			public uint repu_info; 
			public int repu_init; 
			public int repu_min; 
			public int repu_max; 
			public int repu_show_num; 
			public uint repu_pic; 
			public uint repu_icon; 
			public int repu_class; 
		}
		public ReputaionData[] reputation_data = new ReputaionData[64]; 
	}
