/*
 * Reads a count followed by 24 id/rate pairs, 4 + 24 × 8 = 196 bytes. All 24 pairs are read
 * whatever num holds.
 */
using System.IO;

	public class REFINE_STORAGE_CONFIG : DATA_CONFIG
	{
		public struct PROP
		{
			public int id_tmpl; 
			public float rate_tmpl; 
		}
		public REFINE_STORAGE_CONFIG()
		{
		}
		public int num; 
		public PROP[] packages = new PROP[24]; 
		public override void load_data(BinaryReader br)
		{
			this.num =br.ReadInt32();
			for (int i = 0; i < this.packages.Length ; i++) 
			{
				this.packages[i].id_tmpl =br.ReadInt32();
				this.packages[i].rate_tmpl =br.ReadSingle();
			}
		}
	}
