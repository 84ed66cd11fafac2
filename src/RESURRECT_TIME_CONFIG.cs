/*
 * Reads three global resurrection values, then ten ResurrectData entries of four UInt32 values, an
 * Int32 wait time and a Single HP ratio, 252 bytes in all.
 */
using System.IO;

public class RESURRECT_TIME_CONFIG : DATA_CONFIG
{
	public struct ResurrectData
	{
		public uint resurrect_cash_price;
		public uint resurrect_item_tid;
		public uint resurrect_item_num;
		public uint resurrect_heart_num;
		/// <summary>
		/// The wait time is the only signed integer in the entry, read between the heart count and
		/// the HP ratio.
		/// </summary>
		public int resurrect_wait_time;
		public float resurrect_hp_recover;
	}

	public int dead_count_reduce_time;		       //每死亡一次减少若干秒的原地复活时间
	public float resurrect_free_hp_recover;			//每次免费原地复活恢复HP百分比
	public int resurrect_heart_reduce_time;		//每有一颗红心，复活时间减少多少秒
	public RESURRECT_TIME_CONFIG.ResurrectData[] ResurrectList = new RESURRECT_TIME_CONFIG.ResurrectData[10];

	public RESURRECT_TIME_CONFIG()
	{
	}

	public override void load_data(BinaryReader br)
	{
			this.dead_count_reduce_time = br.ReadInt32();
			this.resurrect_free_hp_recover = br.ReadSingle();
			this.resurrect_heart_reduce_time = br.ReadInt32();
			// The loop bound is the literal 10, which must match the ResurrectList size.
			for (int n = 0; n < 10; ++n)
			{
					this.ResurrectList[n].resurrect_cash_price = br.ReadUInt32();
					this.ResurrectList[n].resurrect_item_tid = br.ReadUInt32();
					this.ResurrectList[n].resurrect_item_num = br.ReadUInt32();
					this.ResurrectList[n].resurrect_heart_num = br.ReadUInt32();
					this.ResurrectList[n].resurrect_wait_time = br.ReadInt32();
					this.ResurrectList[n].resurrect_hp_recover = br.ReadSingle();
			}
	}
}
