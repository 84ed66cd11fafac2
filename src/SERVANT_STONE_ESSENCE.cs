/*
 * Reads one unsigned 32-bit value into level_icon.
 */
using System.IO;

public class SERVANT_STONE_ESSENCE : DATA_ESSENCE
{
   public uint level_icon;
   
   public SERVANT_STONE_ESSENCE()
   {
   }

   public override void load_data(BinaryReader br)
   {
      this.level_icon = br.ReadUInt32();
   }
}
