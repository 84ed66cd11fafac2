/*
 * Reads 200 Int64 values into need_exp in index order, 1600 bytes.
 */
using System.IO;

public class SERVANT_LEVELEXP_CONFIG : DATA_CONFIG
{
   public long[] need_exp = new long[200];
   public SERVANT_LEVELEXP_CONFIG()
   {
   }

   public override void load_data(BinaryReader br)
   {
		for (int n = 0; n < this.need_exp.Length; ++n)
		{
			this.need_exp[n] = br.ReadInt64();
		}
	}
}
