/*
 * Reads a table of 200 experience requirements, each an 8-byte long, into player_levels in stream
 * order, 1,600 bytes in all.
 */
using System.IO;

	public class PLAYER_LEVELEXP_CONFIG : DATA_CONFIG
	{
		public struct LEVEL_EXP
		{
			//升级所需要的经验
			public long need_exp; 
		}
		public PLAYER_LEVELEXP_CONFIG()
		{
		}
		public LEVEL_EXP[] player_levels = new LEVEL_EXP[200]; 
		public override void load_data(BinaryReader br)
		{
			for (int i = 0; i < this.player_levels.Length; i++) 
			{
				this.player_levels[i].need_exp =br.ReadInt64();
			}
		}
	}
