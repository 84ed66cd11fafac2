/*
 * Reads four four-byte values in order (quality, model_path, stand_mode and radius), 16 bytes in
 * all.
 */
using System.IO;

public class FOLLOWING_CONFIG : DATA_CONFIG
{
   public int quality;
   public uint model_path;
   public uint stand_mode;
   public float radius;

   public FOLLOWING_CONFIG()
   {
   }

   public override void load_data(BinaryReader br)
   {
		this.quality = br.ReadInt32();
		this.model_path = br.ReadUInt32();
		this.stand_mode = br.ReadUInt32();
		this.radius = br.ReadSingle();
	}
}
