/*
 * Reads a bind flag, then five output slots of item id, minimum count and maximum count, 16 Int32
 * values or 64 bytes, into output_items in place.
 */
using System.IO;

public class EQUIPMENT_DECOMPOSE_CONFIG : DATA_CONFIG
{
   public struct OUTPUT_ITEM
   {
      public int item_id;
      public int item_count_min;
      public int item_count_max;
   }
   
   public int is_bind;
   public EQUIPMENT_DECOMPOSE_CONFIG.OUTPUT_ITEM[] output_items = new EQUIPMENT_DECOMPOSE_CONFIG.OUTPUT_ITEM[5];

   public EQUIPMENT_DECOMPOSE_CONFIG()
   {
   }

   public override void load_data(BinaryReader br)
   {
		this.is_bind = br.ReadInt32();
		for (int n = 0; n < this.output_items.Length; ++n)
		{
			this.output_items[n].item_id = br.ReadInt32();
			this.output_items[n].item_count_min = br.ReadInt32();
			this.output_items[n].item_count_max = br.ReadInt32();
		}
	}
}
