/*
 * Loads a mail template id followed by 16 reward tiers, each a rank_max and two (tid, count)
 * items. That makes 81 Int32 values, or 324 bytes.
 */
using System.IO;

public class DAMAGE_AWARD_CONFIG : DATA_CONFIG
{
   public class ConfigData
   {
      public class AwardItemData
      {
         public int tid;
         public int count;
      }

	  public int rank_max;
	  public AwardItemData[] awardItem = new AwardItemData[2];
   }

   public int award_mail_tid;
   public DAMAGE_AWARD_CONFIG.ConfigData[] awardTier = new DAMAGE_AWARD_CONFIG.ConfigData[16];

   public DAMAGE_AWARD_CONFIG ()
   {
   }

   public override void load_data(BinaryReader br)
   {
      this.award_mail_tid = br.ReadInt32();  
      for (int index = 0; index < this.awardTier.Length; ++index)
      {
         // Each load builds fresh ConfigData and AwardItemData objects instead of reusing earlier
         // ones. The two-slot awardItem array comes from the ConfigData field initializer.
         this.awardTier[index] = new DAMAGE_AWARD_CONFIG.ConfigData();
         this.awardTier[index].rank_max = br.ReadInt32();
         for (int j = 0; j < this.awardTier[index].awardItem.Length; ++j)
         {
            this.awardTier[index].awardItem[j] = new DAMAGE_AWARD_CONFIG.ConfigData.AwardItemData();
            this.awardTier[index].awardItem[j].tid = br.ReadInt32();
            this.awardTier[index].awardItem[j].count = br.ReadInt32();
         }
      }
   }
}
