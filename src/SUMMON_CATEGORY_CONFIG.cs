/*
 * Reads 32 ints into max_count in stream order, a 128-byte record.
 */
using System.IO;

	public class SUMMON_CATEGORY_CONFIG : DATA_CONFIG
	{
		public SUMMON_CATEGORY_CONFIG()
		{
		}
		public int[] max_count = new int[32]; 
		public override void load_data(BinaryReader br)
		{
			for (int i = 0; i < this.max_count.Length; i++) 
			{
				this.max_count[i] =br.ReadInt32();
			}
		}
	}
