/*
 * Reads 200 Int32 entries into max_vital in index order, 800 bytes.
 */
using System.IO;

public class LEVEL_VITAL_MAX_CONFIG : DATA_CONFIG
{
   public int[] max_vital = new int[200];

   public LEVEL_VITAL_MAX_CONFIG()
   {
   }

   public override void load_data(BinaryReader br)
   {
		for (int n = 0; n < this.max_vital.Length; ++n)
		{
			this.max_vital[n] = br.ReadInt32();
		}
	}
}
