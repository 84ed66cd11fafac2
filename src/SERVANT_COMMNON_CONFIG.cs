/*
 * Reads shared servant settings in an order that differs from the declarations: five star entries,
 * five unlock levels, five unlock prices, the three stone ids, three skill point requirements,
 * exp_scale and five skill star scales. That is 148 bytes.
 */
using System.IO;

public class SERVANT_COMMNON_CONFIG : DATA_CONFIG
{
   public struct STAR_PROPERTY
   {
      public float coefficient;
      public int cost_stone_num;
      public int payback_stone_num;
   }
		
   public uint servant_exp_stone_id1;
   public uint servant_exp_stone_id2;
   public uint servant_exp_stone_id3;
		
   public SERVANT_COMMNON_CONFIG.STAR_PROPERTY[] star_conf = new SERVANT_COMMNON_CONFIG.STAR_PROPERTY[5];
   public int[] summon_pos_unlock_level = new int[5];
   public int[] summon_pos_unlock_price = new int[5];
   public int[] skill_level_point_req = new int[3];
   public float exp_scale;
   public float[] skill_star_scale = new float[5];

   public SERVANT_COMMNON_CONFIG()
   {
   }

   public override void load_data(BinaryReader br)
   {
		for (int n = 0; n < this.star_conf.Length; ++n)
		{
			this.star_conf[n].coefficient = br.ReadSingle();
			this.star_conf[n].cost_stone_num = br.ReadInt32();
			this.star_conf[n].payback_stone_num = br.ReadInt32();
		}
		// This loop fills summon_pos_unlock_level but takes its bound from
		// summon_pos_unlock_price, so both arrays must keep the same length.
		for (int n = 0; n < this.summon_pos_unlock_price.Length; ++n)
		{
			this.summon_pos_unlock_level[n] = br.ReadInt32();
		}
		for (int n = 0; n < this.summon_pos_unlock_price.Length; ++n)
		{
			this.summon_pos_unlock_price[n] = br.ReadInt32();
		}
		// The three stone ids are read after both unlock arrays, although they are declared first.
		this.servant_exp_stone_id1 = br.ReadUInt32();
		this.servant_exp_stone_id2 = br.ReadUInt32();
		this.servant_exp_stone_id3 = br.ReadUInt32();
		for (int n = 0; n < this.skill_level_point_req.Length; ++n)
		{
			this.skill_level_point_req[n] = br.ReadInt32();
		}
		this.exp_scale = br.ReadSingle();
		for (int n = 0; n < this.skill_star_scale.Length; ++n)
		{
			this.skill_star_scale[n] = br.ReadSingle();
		}
	}
}
