/*
 * Reads wing upgrade costs: an upgrade money value, five required items of tid, count and ratio,
 * ten attribute entries of seven Int32 values, then activation item, money and ratio, and three
 * bless values. That is 93 four-byte values, or 372 bytes. up_req_item and attr_item are allocated
 * inside load_data, so they stay null until it runs.
 */
using System.IO;

public class WING_UPGRADE_CONFIG : DATA_CONFIG
{
   public class UpgradeItem
   {
      public int up_req_item_tid;
      public int up_req_item_num;
      public int up_req_item_ratio;
   }

	public class WingAttrData
	{
		public int is_open_attr;
		public int attr_base;
		public int fight_power_base;
		public int incr_attr_each_up;
		public int incr_power_each_up;
		public int times;
		public int attr_max_num;
	}

   /// <summary>
   /// ATTR_NUM has the value 10, the same as the number of attr_item entries load_data reads.
   /// </summary>
   public enum ATTR
   {
      DMG_ATTR,
      DEF_ATTR,
      HP_ATTR,
      HIT_ATTR,
      DODGE_ATTR,
      CRIT_ATTR,
      ANTICRIT_ATTR,
      PIERCE_ATTR,
      MASTER,   
      RESIST,
      ATTR_NUM    
   }
		
		public uint               up_need_money;
		public WING_UPGRADE_CONFIG.UpgradeItem[] up_req_item;
		public WING_UPGRADE_CONFIG.WingAttrData[] attr_item;
		public uint               active_need_item_id;
		public int                active_need_item_num;
		public uint               active_need_money;
		public float              active_need_item_ratio;
		public int                bless_limit;
		public int                incr_bless_down_limit;
		public int                incr_bless_up_limit;

		public WING_UPGRADE_CONFIG()
		{
		}

   public override void load_data(BinaryReader br)
   {
      this.up_need_money = br.ReadUInt32();
      this.up_req_item = new WING_UPGRADE_CONFIG.UpgradeItem[5];
      for (int index = 0; index < this.up_req_item.Length; ++index)
      {
         this.up_req_item[index] = new WING_UPGRADE_CONFIG.UpgradeItem();
         this.up_req_item[index].up_req_item_tid = br.ReadInt32();
         this.up_req_item[index].up_req_item_num = br.ReadInt32();
         this.up_req_item[index].up_req_item_ratio = br.ReadInt32();
      }
      // Seven Int32 values per attribute entry, in the order the WingAttrData fields are declared.
      this.attr_item = new WING_UPGRADE_CONFIG.WingAttrData[10];
      for (int index = 0; index < this.attr_item.Length; ++index)
      {
         this.attr_item[index] = new WING_UPGRADE_CONFIG.WingAttrData();
         this.attr_item[index].is_open_attr = br.ReadInt32();
         this.attr_item[index].attr_base = br.ReadInt32();
         this.attr_item[index].fight_power_base = br.ReadInt32();
         this.attr_item[index].incr_attr_each_up = br.ReadInt32();
         this.attr_item[index].incr_power_each_up = br.ReadInt32();
         this.attr_item[index].times = br.ReadInt32();
         this.attr_item[index].attr_max_num = br.ReadInt32();
      }
      this.active_need_item_id = br.ReadUInt32();
      this.active_need_item_num = br.ReadInt32();
      this.active_need_money = br.ReadUInt32();
      // active_need_item_ratio is read as a Single, while the ratios in up_req_item are Int32.
      this.active_need_item_ratio = br.ReadSingle();
      this.bless_limit = br.ReadInt32();
      this.incr_bless_down_limit = br.ReadInt32();
      this.incr_bless_up_limit = br.ReadInt32();
   }
}
