/*
 * Reads a bind flag and five required-item slots of four Int32 values each, 84 bytes in all.
 */
using System.IO;

public class EQUIPMENT_COMPOSE_CONFIG : DATA_CONFIG
{
   public struct REQUIRE_ITEM
   {
      public int item_id;
      public int item_count;
      public int alternative_item_id;
      public int alternative_item_count;
   }
         
   public int is_bind;
   public EQUIPMENT_COMPOSE_CONFIG.REQUIRE_ITEM[] require_items = new EQUIPMENT_COMPOSE_CONFIG.REQUIRE_ITEM[5];

   public EQUIPMENT_COMPOSE_CONFIG()
   {
   }

   public override void load_data(BinaryReader br)
   {
      this.is_bind = br.ReadInt32();
      for (int n = 0; n < this.require_items.Length; ++n)
      {
         // Each slot is read as item id and count, then alternative id and count. The array holds
         // structs, so the fields are written in place.
         this.require_items[n].item_id = br.ReadInt32();
         this.require_items[n].item_count = br.ReadInt32();
         this.require_items[n].alternative_item_id = br.ReadInt32();
         this.require_items[n].alternative_item_count = br.ReadInt32();
      }
   }
}
