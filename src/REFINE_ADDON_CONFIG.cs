/*
 * Holds one refine attribute entry: its text, type, set, float lower and upper bounds and four
 * further ints. load_data reads these as nine 4-byte values, 36 bytes in all.
 */
using System.IO;

	public class REFINE_ADDON_CONFIG : DATA_CONFIG
	{
		public REFINE_ADDON_CONFIG()
		{
		}
		//属性描述 用于显示
		public uint desc_text;
		//属性的类型 prop_type
		public uint prop_type;
		//属性所属集合 1为set1源质 2为set2时空 3为递减源质
		public uint prop_set;
		//属性下界
		public float low; 
		//属性上界
		public float high; 
		public int diff; 
		public int combat; 
		public int param; 
		public int reserve; 
		public override void load_data(BinaryReader br)
		{
			this.desc_text =br.ReadUInt32();
			this.prop_type =br.ReadUInt32();
			this.prop_set =br.ReadUInt32();
			this.low =br.ReadSingle();
			this.high =br.ReadSingle();
			this.diff =br.ReadInt32();
			this.combat =br.ReadInt32();
			this.param =br.ReadInt32();
			this.reserve =br.ReadInt32();
		}
	}
