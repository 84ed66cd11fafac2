/*
 * Fills a private table of 200 Int32 values in index order from 800 consecutive bytes.
 */
using System.IO;

public class COMPENSATE_EXP_CONFIG : DATA_CONFIG
{
	private int[] player_level_exp_eff=new int[200];

   public COMPENSATE_EXP_CONFIG()
   {
   }

   public override void load_data(BinaryReader br)
   {
      for (int n = 0; n < this.player_level_exp_eff.Length; ++n)
      {
         this.player_level_exp_eff[n] = br.ReadInt32();
      }
   }
}
