/*
 * Loads sixteen level-difference adjustment rows and then six team adjustment floats from a
 * 216-byte record: 16 × 12 bytes, then 6 × 4.
 */
using System.IO;

	public class PARAM_ADJUST_CONFIG : DATA_CONFIG
	{
		public class LEVELDIFF_ADJUST
		{
			public int level_diff; 
			public float adjust_exp; 
			public float adjust_matter; 
		}
		public PARAM_ADJUST_CONFIG()
		{
		}
		public LEVELDIFF_ADJUST[] level_diff_adjust = new LEVELDIFF_ADJUST[16]; 
		public float[] team_adjust = new float[6]; 
		public override void load_data(BinaryReader br)
		{
			// LEVELDIFF_ADJUST is a class, so the array holds nulls until this loop creates each
			// row and stores it.
			for (int i = 0; i < this.level_diff_adjust.Length; i++) 
			{
				LEVELDIFF_ADJUST tmp_level_diff_adjust = new LEVELDIFF_ADJUST();
				tmp_level_diff_adjust.level_diff =br.ReadInt32();
				tmp_level_diff_adjust.adjust_exp =br.ReadSingle();
				tmp_level_diff_adjust.adjust_matter =br.ReadSingle();
				this.level_diff_adjust[i] = tmp_level_diff_adjust;
			}
			for (int i = 0; i < this.team_adjust.Length; i++) 
			{
				this.team_adjust[i] =br.ReadSingle();
			}
		}
	}
