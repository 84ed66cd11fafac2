/*
 * Loads a store record: three unsigned header values, four Int32 settings, then 256 (item_id,
 * item_weight) pairs, 2076 bytes in total.
 */
using System.IO;

public class EXCHANGE_STORE_CONFIG : DATA_CONFIG
{
	public struct StroeItem
	{
		public int item_id;
		public int item_weight;
	}
		
	public uint icon_path;
	public uint token_type;
	public uint store_name_id;
	
	public int active_task_id;
	
	public int is_random_store;
	public int random_item_count;

	public int	mannual_reset_privce;
	/// <summary>
	/// Fixed at 256 slots, and every slot is read whatever random_item_count holds.
	/// </summary>
	public EXCHANGE_STORE_CONFIG.StroeItem[] store_items = new EXCHANGE_STORE_CONFIG.StroeItem[256];

   public EXCHANGE_STORE_CONFIG()
   {
   }

   public override void load_data(BinaryReader br)
   {
	 this.icon_path = br.ReadUInt32();
     this.token_type = br.ReadUInt32();
     this.store_name_id = br.ReadUInt32();
     
     this.active_task_id = br.ReadInt32();
     
     this.is_random_store = br.ReadInt32();
     this.random_item_count = br.ReadInt32();
     
		 this.mannual_reset_privce = br.ReadInt32();
     for (int n = 0; n < this.store_items.Length; ++n) 
     {
		 // Each entry is first set to a default StroeItem, so both of its fields come only from
		 // this read.
		 this.store_items[n]=new EXCHANGE_STORE_CONFIG.StroeItem();
         this.store_items[n].item_id = br.ReadInt32();
         this.store_items[n].item_weight = br.ReadInt32();
     }
   }
}
