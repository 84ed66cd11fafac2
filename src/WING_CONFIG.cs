/*
 * Reads a wing record of 23 four-byte values, 92 bytes: model, profession mask, unlock and
 * activation ids, display timings, time-limit flags, two time-limit task entries, VIP levels, the
 * time limit and the broadcast flag. Every value is unsigned except the two time-limit flags and
 * the two VIP levels.
 */
using System.IO;

public class WING_CONFIG : DATA_CONFIG
{
   public class TimeLimitActive
   {
      public uint time_limit_active_task_tid;
      public uint time_limit_active_task_cnt;
   }

   public uint file_model;
   public uint prof_mask;
   public uint unlock_level;
   public uint unlock_task_id;
   public uint unlock_task_cnt;
   public uint unlock_front_id;
   public uint active_back_id;
   public uint is_active_effect;
   public uint upgrade_tid;
   public uint show_time;
   public uint hide_time;
   public uint fadeIn_time;
   public uint fadeOut_time;
   public int is_time_limit_unlock;
   public int is_time_limit_active;
   /// <summary>
   /// Null until load_data allocates it with two entries, each read as a task tid and then a count.
   /// </summary>
   public WING_CONFIG.TimeLimitActive[] time_limit_active;
   public int time_limit_unlock_vip_level;
   public int time_limit_active_vip_level;
   public uint time_limit;
   public uint is_unlock_broadcast;

   public WING_CONFIG()
   {
   }

   public override void load_data(BinaryReader br)
   {
      this.file_model = br.ReadUInt32();
      this.prof_mask = br.ReadUInt32();
      this.unlock_level = br.ReadUInt32();
      this.unlock_task_id = br.ReadUInt32();
      this.unlock_task_cnt = br.ReadUInt32();
      this.unlock_front_id = br.ReadUInt32();
      this.active_back_id = br.ReadUInt32();
      this.is_active_effect = br.ReadUInt32();
      this.upgrade_tid = br.ReadUInt32();
      this.show_time = br.ReadUInt32();
      this.hide_time = br.ReadUInt32();
      this.fadeIn_time = br.ReadUInt32();
      this.fadeOut_time = br.ReadUInt32();
      // Signed reads begin here for the two flags and resume for the VIP levels after the task
      // entries. Every other field is UInt32.
      this.is_time_limit_unlock = br.ReadInt32();
      this.is_time_limit_active = br.ReadInt32();
      this.time_limit_active = new WING_CONFIG.TimeLimitActive[2];
      for (int index = 0; index < this.time_limit_active.Length; ++index)
      {
         this.time_limit_active[index] = new WING_CONFIG.TimeLimitActive();
         this.time_limit_active[index].time_limit_active_task_tid = br.ReadUInt32();
         this.time_limit_active[index].time_limit_active_task_cnt = br.ReadUInt32();
      }
      this.time_limit_unlock_vip_level = br.ReadInt32();
      this.time_limit_active_vip_level = br.ReadInt32();
      this.time_limit = br.ReadUInt32();
      this.is_unlock_broadcast = br.ReadUInt32();
   }
}
