using System.IO;

/// <summary>
/// Referral (promotion) awards per VIP level 0 to 20, one slot per VIP_CONFIG.level_conf entry: the
/// cash and the reverence a follower reaching that level brings. A slot with cash 0 gives nothing.
/// </summary>
public class PROMOTION_AWARD_CONFIG : DATA_CONFIG
{
   public struct VipData
   {
      public int cash;
      public int reverence_num;
   }

   public PROMOTION_AWARD_CONFIG.VipData[] Vip_Data = new PROMOTION_AWARD_CONFIG.VipData[21];

   public PROMOTION_AWARD_CONFIG()
   {
   }

   public override void load_data(BinaryReader br)
   {
      for (int index = 0; index < this.Vip_Data.Length; ++index)
      {
         this.Vip_Data[index].cash = br.ReadInt32();
         this.Vip_Data[index].reverence_num = br.ReadInt32();
      }
   }
}
