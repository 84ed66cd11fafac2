using System.IO;

/// <summary>
/// Engagement, wedding and marriage-level settings (one record, read through
/// UEDataUtil.GetMarryConfig). Every field is a 32-bit value read in declaration order.
/// </summary>
public class MARRIED_CONFIG : DATA_CONFIG
{
   /// <summary>
   /// One wedding type: its price, the price of upgrading to it, the invitation price and the
   /// text id of its default invitation, and the path-move model of its wedding car.
   /// </summary>
   public struct wedding
   {
      public int cost_type;
      public int cost_num;
      public int upgrade_type;
      public int upgrade_num;
      public int invitation_cost;
      public int invitation_str;
      public int facede;
   }

   /// <summary>
   /// Inclusive intimacy range of one marriage level; a slot with max 0 is unused.
   /// </summary>
   public struct marryStage
   {
      public int min;
      public int max;
   }

   /// <summary>
   /// Ring item of one marriage level.
   /// </summary>
   public struct stage
   {
      public int ring_id;
   }

   public MARRIED_CONFIG.wedding[] weddings = new MARRIED_CONFIG.wedding[2];
   public MARRIED_CONFIG.marryStage[] marryStages = new MARRIED_CONFIG.marryStage[10];
   public MARRIED_CONFIG.stage[] stages = new MARRIED_CONFIG.stage[10];

   public int engage_item_id;
   public int engage_item_num;
   public int engage_role_lv;
   public int engage_timeout;
   public int marry_timeout;
   public int marry_dressId;
   public int marry_task_id;
   public int path_id;
   public int world_tid;
   public int cruise_duration;

   public float[] male_path_end_pos = new float[3];
   public float[] female_path_end_pos = new float[3];

   public MARRIED_CONFIG()
   {
   }

   public override void load_data(BinaryReader br)
   {
      for (int index = 0; index < this.weddings.Length; ++index)
      {
         this.weddings[index].cost_type = br.ReadInt32();
         this.weddings[index].cost_num = br.ReadInt32();
         this.weddings[index].upgrade_type = br.ReadInt32();
         this.weddings[index].upgrade_num = br.ReadInt32();
         this.weddings[index].invitation_cost = br.ReadInt32();
         this.weddings[index].invitation_str = br.ReadInt32();
         this.weddings[index].facede = br.ReadInt32();
      }

      for (int index = 0; index < this.marryStages.Length; ++index)
      {
         this.marryStages[index].min = br.ReadInt32();
         this.marryStages[index].max = br.ReadInt32();
      }

      for (int index = 0; index < this.stages.Length; ++index)
      {
         this.stages[index].ring_id = br.ReadInt32();
      }

      this.engage_item_id = br.ReadInt32();
      this.engage_item_num = br.ReadInt32();
      this.engage_role_lv = br.ReadInt32();
      this.engage_timeout = br.ReadInt32();
      this.marry_timeout = br.ReadInt32();
      this.marry_dressId = br.ReadInt32();
      this.marry_task_id = br.ReadInt32();
      this.path_id = br.ReadInt32();
      this.world_tid = br.ReadInt32();
      this.cruise_duration = br.ReadInt32();

      for (int index = 0; index < this.male_path_end_pos.Length; ++index)
      {
         this.male_path_end_pos[index] = br.ReadSingle();
      }

      for (int index = 0; index < this.female_path_end_pos.Length; ++index)
      {
         this.female_path_end_pos[index] = br.ReadSingle();
      }
   }
}
