/*
 * Holds a vital purchase setup: the item template, the per-purchase and maximum add amounts, then
 * 20 cash prices and 20 item counts. load_data reads these as 12 + 80 + 80 = 172 bytes.
 */
using System.IO;

	public class VITAL_BUY_CONFIG : DATA_CONFIG
	{
		public VITAL_BUY_CONFIG()
		{
		}
		public uint vital_buy_item_tid; 
		public int vital_add_each_time; 
		public int vital_add_max; 
		public int[] vital_cash_price = new int[20]; 
		public int[] vital_item_num = new int[20]; 
		public override void load_data(BinaryReader br)
		{
			this.vital_buy_item_tid =br.ReadUInt32();
			this.vital_add_each_time =br.ReadInt32();
			this.vital_add_max =br.ReadInt32();
			for (int i = 0; i < this.vital_cash_price.Length; i++) 
			{
				this.vital_cash_price[i] =br.ReadInt32();
			}
			// The loop bound comes from vital_cash_price; both arrays have 20 slots, so all 20
			// item counts are read.
			for (int i = 0; i < this.vital_cash_price.Length; i++) 
			{
				this.vital_item_num[i] =br.ReadInt32();
			}
		}
	}
