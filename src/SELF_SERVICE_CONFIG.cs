/*
 * Reads 16 VIP service NPC ids and then 20 custom NPC ids, 36 ints or 144 bytes, in that order.
 */
using System.IO;

	public class SELF_SERVICE_CONFIG : DATA_CONFIG
	{
		public SELF_SERVICE_CONFIG()
		{
		}
		public int[] vip_serv_npc_id = new int[16]; 
		public int[] custom_npc_id = new int[20]; 
		public override void load_data(BinaryReader br)
		{
			for (int i = 0; i < this.vip_serv_npc_id.Length; i++) 
			{
				this.vip_serv_npc_id[i] =br.ReadInt32();
			}
			for (int i = 0; i < this.custom_npc_id.Length; i++) 
			{
				this.custom_npc_id[i] =br.ReadInt32();
			}
		}
	}
