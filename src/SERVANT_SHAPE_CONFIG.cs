/*
 * Reads a servant shape record: model path, follow type, three skill and name ids, five unlock
 * requirements of three values each, and two UI scaling floats, 88 bytes in all.
 */
using System.IO;

public class SERVANT_SHAPE_CONFIG : DATA_CONFIG
{
   public enum FOLLOW_TYPE
   {
      SURROUND,
      TRAILING,
      FLOAT
   }
   public struct SERVANT_REQ
   {
      public uint req_unlock_servant_id;
      public int req_servant_level;
      public int req_servant_star;
   }
		
   public uint model_path;
   public SERVANT_SHAPE_CONFIG.FOLLOW_TYPE follow_type;
   public uint luck_skill_id; 
   public uint passive_luck_skill_id;
   public uint luck_name_id; 
   public SERVANT_SHAPE_CONFIG.SERVANT_REQ[] servant_requires = new SERVANT_SHAPE_CONFIG.SERVANT_REQ[5];
   public float model_ui_scale;
   public float model_ui_offset_y;

   public SERVANT_SHAPE_CONFIG()
   {
   }

   public override void load_data(BinaryReader br)
   {
		this.model_path = br.ReadUInt32();
		// The Int32 is cast straight to FOLLOW_TYPE, and C# does not range-check the cast, so
		// values other than 0 to 2 are kept as unnamed enum values.
		this.follow_type = (SERVANT_SHAPE_CONFIG.FOLLOW_TYPE)br.ReadInt32();
		this.luck_skill_id = br.ReadUInt32();   
		this.passive_luck_skill_id = br.ReadUInt32();
		this.luck_name_id = br.ReadUInt32();   
		for (int n = 0; n < this.servant_requires.Length; ++n)
		{
			this.servant_requires[n].req_unlock_servant_id = br.ReadUInt32();
			this.servant_requires[n].req_servant_level = br.ReadInt32();
			this.servant_requires[n].req_servant_star = br.ReadInt32();
		}
		this.model_ui_scale = br.ReadSingle();
		this.model_ui_offset_y = br.ReadSingle();
	}
}
