/*
 * Reads an int radius, a float active_rate and 16 text id/rate pairs, 4 + 4 + 16 × 8 = 136 bytes.
 * All 16 pairs are read, with the struct slots written in place.
 */
using System.IO;

	public class TEXT_PACK_CONFIG : DATA_CONFIG
	{
		public struct TEXT
		{
			public uint text_id; 
			public float rate; 
		}
		public TEXT_PACK_CONFIG()
		{
		}
		public int radius; 
		public float active_rate; 
		public TEXT[] text_conf = new TEXT[16]; 
		public override void load_data(BinaryReader br)
		{
			this.radius =br.ReadInt32();
			this.active_rate =br.ReadSingle();
			for (int i = 0; i < this.text_conf.Length ; i++) 
			{
				this.text_conf[i].text_id =br.ReadUInt32();
				this.text_conf[i].rate =br.ReadSingle();
			}
		}
	}
