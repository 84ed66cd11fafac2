/*
 * Reads 200 unsigned 32-bit limits, 800 bytes, into level_limit in index order.
 */
using System.IO;

public class ENHANCE_LEVEL_LIMIT_CONFIG : DATA_CONFIG
{
   public uint[] level_limit = new uint[200];

   public ENHANCE_LEVEL_LIMIT_CONFIG()
   {
   }

   public override void load_data(BinaryReader br)
   {
		for (int n = 0; n < this.level_limit.Length; ++n)
		{
			this.level_limit[n] = br.ReadUInt32();
		}
	}
}
