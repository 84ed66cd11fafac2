/*
 * Reads three parallel 50-entry tables (Int32 costs, Int64 money amounts, Single ratios), then one
 * goldfactor and four (multiple, ratio) pairs, 836 bytes in all.
 */
using System.IO;

public class MIDAS_CONFIG : DATA_CONFIG
{
	public struct MidasMultiple
	{
		public int multiple;
		public float ratio;
	}

	public int[]              midas_cost_cash = new int[50];
	public long[]              midas_get_money = new long[50];
	public float[]            midas_ration = new float[50];
	public float              goldfactor;
	public MIDAS_CONFIG.MidasMultiple[] midasmulti = new MIDAS_CONFIG.MidasMultiple[4];

	public MIDAS_CONFIG()
	{
	}

	public override void load_data(BinaryReader br)
	{
		// The loop counts are the literals 50 and 4, so they must change together with the array
		// sizes.
		for (int n = 0; n < 50; ++n)
		{
			this.midas_cost_cash[n] = br.ReadInt32();
		}
		for (int n = 0; n < 50; ++n)
		{
			this.midas_get_money[n] = br.ReadInt64();
		}
		for (int n = 0; n < 50; ++n)
		{
			this.midas_ration[n] = br.ReadSingle();
		}
		this.goldfactor = br.ReadSingle();
		for (int n = 0; n < 4; ++n)
		{
			this.midasmulti[n].multiple = br.ReadInt32();
			this.midasmulti[n].ratio = br.ReadSingle();
		}
	}
}
