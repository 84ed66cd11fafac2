/*
 * Reads one fixed-layout arena settings record from a binary stream into public fields, so other
 * code can use the open windows, ticket prices, mail template ids, reward tables and title
 * thresholds after load_data returns. load_data consumes values strictly in the order written, so
 * the read order and array sizes define the record layout. Reordering a read or resizing an array
 * shifts every later value.
 */
using System.IO;

public class ARENA_CONFIG : DATA_CONFIG
{
   public struct OpenTime
   {
      public WEEKDAY_TIME start;
      public WEEKDAY_TIME end;
   }

   public struct Award_Item
   {
      public int id;
      public int mount;
   }

   public struct Arena_Award
   {
      public ARENA_CONFIG.Award_Item[] awards;
   }

   public struct Arean_Title_Text_Id
   {
      public int threshold;
      public int text_id;
   }
   
   public int award_time;
   public int award_mail_tid;
   public int top_mail_tid;

   public int cash_reset_tid;
   public int money_ticket_tid;
   public int money_ticket_price;
   public int cash_ticket_tid;
   public int cash_ticket_price;
   
   /// <summary>
   /// Two open windows, each a start and an end WEEKDAY_TIME read back to back through
   /// WEEKDAY_TIME.load_data.
   /// </summary>
   public ARENA_CONFIG.OpenTime[] openTimes = new ARENA_CONFIG.OpenTime[2];
   /// <summary>
   /// Six award tiers of two (id, mount) pairs each, which is 6 × 2 × 2 Int32 or 96 bytes.
   /// cashAwards follows with the same layout.
   /// </summary>
   public ARENA_CONFIG.Arena_Award[] moneyAwards = new ARENA_CONFIG.Arena_Award[6];
   public ARENA_CONFIG.Arena_Award[] cashAwards = new ARENA_CONFIG.Arena_Award[6];
   /// <summary>
   /// Thirty (threshold, text_id) pairs, read last, taking 240 bytes.
   /// </summary>
   public ARENA_CONFIG.Arean_Title_Text_Id[] topTitleTextIds = new ARENA_CONFIG.Arean_Title_Text_Id[30];


   public ARENA_CONFIG()
   {
   }

   public override void load_data(BinaryReader br)
   {
      for (int index = 0; index < this.openTimes.Length; ++index)
      {
         this.openTimes[index].start = new WEEKDAY_TIME();
         this.openTimes[index].start.load_data(br);
         this.openTimes[index].end = new WEEKDAY_TIME();
         this.openTimes[index].end.load_data(br);
      }
      
      this.award_time = br.ReadInt32();
      this.award_mail_tid = br.ReadInt32();
      this.top_mail_tid = br.ReadInt32();
      this.cash_reset_tid = br.ReadInt32();
      this.money_ticket_tid = br.ReadInt32();
      this.money_ticket_price = br.ReadInt32();
      this.cash_ticket_tid = br.ReadInt32();
      this.cash_ticket_price = br.ReadInt32();
      
      for (int index = 0; index < this.moneyAwards.Length; ++index)
      {
         // The two-slot inner array is created here rather than in an initializer, so every load
         // replaces each tier's awards.
         this.moneyAwards[index].awards = new ARENA_CONFIG.Award_Item[2];
         for (int j = 0; j < this.moneyAwards[index].awards.Length; ++j)
         {
            this.moneyAwards[index].awards[j].id = br.ReadInt32();
            this.moneyAwards[index].awards[j].mount = br.ReadInt32();
         }
      }

      for (int index = 0; index < this.cashAwards.Length; ++index)
      {
         this.cashAwards[index].awards = new ARENA_CONFIG.Award_Item[2];
         for (int j = 0; j < this.cashAwards[index].awards.Length; ++j)
         {
            this.cashAwards[index].awards[j].id = br.ReadInt32();
            this.cashAwards[index].awards[j].mount = br.ReadInt32();
         }
      }

      for (int index = 0; index < this.topTitleTextIds.Length; ++index)
      {
         this.topTitleTextIds[index].threshold = br.ReadInt32();
         this.topTitleTextIds[index].text_id = br.ReadInt32();
      }
   }
}
