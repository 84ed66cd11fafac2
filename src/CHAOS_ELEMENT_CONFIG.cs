using System.IO;

/// <summary>
/// Chaos war element record. DataMan creates it for its data type; the client reads none of its
/// fields, so the record carries nothing past its id and name.
/// </summary>
public class CHAOS_ELEMENT_CONFIG : DATA_CONFIG
{
   public CHAOS_ELEMENT_CONFIG()
   {
   }

   public override void load_data(BinaryReader br)
   {
   }
}
