/*
 * Reads max_fatigue_value, then two level entries of an Int32 threshold and three Single ratios,
 * then ten Int32 costs. That is 19 four-byte values, 76 bytes.
 */
using System.IO;

public class FATIGUE_CONFIG : DATA_CONFIG
{
   public struct LevelData
   {
      public int fatigue_value;
      public float exp_ratio;
      public float money_ratio;
      public float drop_ratio;
   }

   public int max_fatigue_value;
   public FATIGUE_CONFIG.LevelData[] level_data = new FATIGUE_CONFIG.LevelData[2];
	 public int[] clear_times_cost_vital = new int[10];

   public FATIGUE_CONFIG()
   {
   }

   public override void load_data(BinaryReader br)
   {
      this.max_fatigue_value = br.ReadInt32();
      for (int n = 0; n < this.level_data.Length; ++n)
      {
         this.level_data[n].fatigue_value = br.ReadInt32();
         // The three ratios are Single reads mixed in among the integers, so the order here must
         // match the stream exactly.
         this.level_data[n].exp_ratio = br.ReadSingle();
         this.level_data[n].money_ratio = br.ReadSingle();
         this.level_data[n].drop_ratio = br.ReadSingle();
      }

      for (int n = 0; n < this.clear_times_cost_vital.Length; n++)
      {
         this.clear_times_cost_vital[n] = br.ReadInt32();
      }
   }
}
