/*
 * Reads 200 task factors and then 200 task money factors, each a 4-byte float, 1,600 bytes in all.
 * The first array is read whole before the second begins.
 */
using System.IO;

	public class TASK_FIX_CONFIG : DATA_CONFIG
	{
		public TASK_FIX_CONFIG()
		{
		}
		public float[] task_factor = new float[200]; 
		public float[] task_money_factor = new float[200]; 
		public override void load_data(BinaryReader br)
		{
			for (int i = 0; i < this.task_factor.Length; i++) 
			{
				this.task_factor[i] =br.ReadSingle();
			}
			for (int i = 0; i < this.task_money_factor.Length; i++) 
			{
				this.task_money_factor[i] =br.ReadSingle();
			}
		}
	}
