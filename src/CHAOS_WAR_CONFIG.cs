using System.IO;

/// <summary>
/// Chaos war rewards: the war item with its daily maximum, then the rank tiers. A tier's
/// threshold is the last rank it covers; a threshold of 0 marks an unused tier.
/// </summary>
public class CHAOS_WAR_CONFIG : DATA_CONFIG
{
   public struct Award_Info
   {
      public int threshold;
      public int award_chaos_war_item_num;
      public int award_item_tid;
      public int award_item_num;
   }

   public int chaos_war_item_tid;
   public int chaos_war_item_max_num;

   public CHAOS_WAR_CONFIG.Award_Info[] awardInfos = new CHAOS_WAR_CONFIG.Award_Info[10];

   public CHAOS_WAR_CONFIG()
   {
   }

   public override void load_data(BinaryReader br)
   {
      this.chaos_war_item_tid = br.ReadInt32();
      this.chaos_war_item_max_num = br.ReadInt32();

      for (int index = 0; index < this.awardInfos.Length; ++index)
      {
         this.awardInfos[index].threshold = br.ReadInt32();
         this.awardInfos[index].award_chaos_war_item_num = br.ReadInt32();
         this.awardInfos[index].award_item_tid = br.ReadInt32();
         this.awardInfos[index].award_item_num = br.ReadInt32();
      }
   }
}
