/*
 * Describes one item exchange: the item granted, its level, task and reputation conditions, its
 * costs and its league unlock needs, all read by load_data in field order. The record is 144
 * bytes: fifteen 4-byte fields, six 8-byte cost pairs, then nine more 4-byte fields.
 */
using System.IO;

	public class ITEM_EXCHANGE_CONFIG : DATA_CONFIG
	{
		public struct COST_ITEM
		{
			public uint id; 
			public int count; 
		}
		public ITEM_EXCHANGE_CONFIG()
		{
		}
		public uint item_id; 
		public int item_count; 
		public uint is_bind; 
		public uint is_limited; 
		public int reset_type; 
		public uint description; 
		public int require_player_level_min; 
		public int require_player_level_max; 
		public uint prof_mask; 
		public int require_fight_power; 
		public uint require_exchanged; 
		public uint require_task; 
		public uint mutex_task; 
		public uint require_repu; 
		public int require_repu_value; 
		/// <summary>
		/// All six cost slots are read whatever they contain; with id and count at 4 bytes each,
		/// they span 48 bytes starting at offset 60.
		/// </summary>
		public COST_ITEM[] cost_items = new COST_ITEM[6]; 
		public int cost_money; 
		public int cost_cash; 
		public uint cost_repu; 
		public int cost_repu_value; 
		public int unlock_need_league_lvl; 
		public uint unlock_need_league_repu_id; 
		public int unlock_need_league_repu_val; 
		public int unlock_need_league_limit; 
		public uint pack_exchange; 
		public override void load_data(BinaryReader br)
		{
			// Unsigned fields use ReadUInt32 and signed ones ReadInt32. Both consume 4 bytes, so
			// the reader chosen never moves the offsets, only how values at or above 2^31 are
			// stored.
			this.item_id =br.ReadUInt32();
			this.item_count =br.ReadInt32();
			this.is_bind =br.ReadUInt32();
			this.is_limited =br.ReadUInt32();
			this.reset_type =br.ReadInt32();
			this.description =br.ReadUInt32();
			this.require_player_level_min =br.ReadInt32();
			this.require_player_level_max =br.ReadInt32();
			this.prof_mask =br.ReadUInt32();
			this.require_fight_power =br.ReadInt32();
			this.require_exchanged =br.ReadUInt32();
			this.require_task =br.ReadUInt32();
			this.mutex_task =br.ReadUInt32();
			this.require_repu =br.ReadUInt32();
			this.require_repu_value =br.ReadInt32();
			for (int i = 0; i < this.cost_items.Length ; i++) 
			{
				this.cost_items[i].id =br.ReadUInt32();
				this.cost_items[i].count =br.ReadInt32();
			}
			this.cost_money =br.ReadInt32();
			this.cost_cash =br.ReadInt32();
			this.cost_repu =br.ReadUInt32();
			this.cost_repu_value =br.ReadInt32();
			this.unlock_need_league_lvl =br.ReadInt32();
			this.unlock_need_league_repu_id =br.ReadUInt32();
			this.unlock_need_league_repu_val =br.ReadInt32();
			this.unlock_need_league_limit =br.ReadInt32();
			this.pack_exchange =br.ReadUInt32();
		}
	}
