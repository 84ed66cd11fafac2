using System.IO;

/// <summary>
/// One league altar: the task whose award a completed sacrifice at this altar gives.
/// </summary>
public class ALTAR_CONFIG : DATA_CONFIG
{
   public int AwardTaskId;

   public ALTAR_CONFIG()
   {
   }

   public override void load_data(BinaryReader br)
   {
      this.AwardTaskId = br.ReadInt32();
   }
}
