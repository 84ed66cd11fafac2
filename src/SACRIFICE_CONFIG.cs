using System.IO;

/// <summary>
/// One sacrifice an altar asks for: the item and how many of it (looked up by the
/// sacrificeCfgId the server sends for each altar).
/// </summary>
public class SACRIFICE_CONFIG : DATA_CONFIG
{
   public struct Sacrifice_Info
   {
      public int ItemId;
      public int ItemCount;
   }

   public SACRIFICE_CONFIG.Sacrifice_Info info;

   public SACRIFICE_CONFIG()
   {
   }

   public override void load_data(BinaryReader br)
   {
      this.info.ItemId = br.ReadInt32();
      this.info.ItemCount = br.ReadInt32();
   }
}
