/*
 * Holds one system mail: sender, title and content text ids, five attached items, money, bind
 * cash, experience and a hint text id. load_data reads these as 68 bytes: 12, then 5 × 8, then 16.
 */
using System.IO;

	public class SYSTEM_MAIL_CONFIG : DATA_CONFIG
	{
		public class Item
		{
			public uint item_id; 
			public int item_count; 
		}
		public SYSTEM_MAIL_CONFIG()
		{
		}
		public uint sender_text_id; 
		public uint title_text_id; 
		public uint content; 
		public Item[] items = new Item[5]; 
		public int money; 
		public int bind_cash; 
		public int exp; 
		public uint hint_text_id; 
		public override void load_data(BinaryReader br)
		{
			this.sender_text_id =br.ReadUInt32();
			this.title_text_id =br.ReadUInt32();
			this.content =br.ReadUInt32();
			for (int i = 0; i < this.items.Length ; i++) 
			{
				// Item is a class, so each attachment is created before its two fields are read.
				// All five are created, whatever ids they end up holding.
				this.items[i] = new Item() ;
				this.items[i].item_id =br.ReadUInt32();
				this.items[i].item_count =br.ReadInt32();
			}
			this.money =br.ReadInt32();
			this.bind_cash =br.ReadInt32();
			this.exp =br.ReadInt32();
			this.hint_text_id =br.ReadUInt32();
		}
	}
