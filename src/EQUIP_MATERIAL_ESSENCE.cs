/*
 * Reads a single unsigned 32-bit level_icon value from the stream.
 */
using System.IO;

public class EQUIP_MATERIAL_ESSENCE : DATA_ESSENCE
{
   public uint level_icon;


public EQUIP_MATERIAL_ESSENCE()
   {
   }

   public override void load_data(BinaryReader br)
   {
      this.level_icon = br.ReadUInt32();
   }
}
