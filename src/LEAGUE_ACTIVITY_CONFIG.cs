/*
 * Loads league activity settings: free-war and banquet time windows with their task ids and
 * intervals, banquet level-up values, free-war weekdays, donation values, three boss entries and
 * free-war award values. load_data reads them in a fixed order that differs from the field
 * declaration order, so the read sequence, not the declarations, defines the binary layout. The
 * WEEKDAY_TIME objects and freewar_start_week are created inside load_data, so they stay null
 * until it has run.
 */
using System.IO;

public class LEAGUE_ACTIVITY_CONFIG : DATA_CONFIG
{
		public class LeagueBoss
		{
				public uint mine_id;                            // task id
				public uint boss_id;                            // npc gen id
				public int call_times_per_week;                 // 每周召唤次数
				public int cost_kp;                             // 每次升boss等级消耗的团队活力
				public int cost_league_repu_money;              // 每次召唤消耗的团队资金
				public uint guide_task_id;                      // deliver task
				public int boss_war_time;                       // 战胜一个转下一个的时间

				/// <summary>
				/// Reads the seven four-byte boss values in declaration order, 28 bytes per boss.
				/// </summary>
				public void load_data(BinaryReader br)
				{
						this.mine_id = br.ReadUInt32();
						this.boss_id = br.ReadUInt32();
						this.call_times_per_week = br.ReadInt32();
						this.cost_kp = br.ReadInt32();
						this.cost_league_repu_money = br.ReadInt32();
						this.guide_task_id = br.ReadUInt32();
						this.boss_war_time = br.ReadInt32();
				}
		}

		/// <summary>
		/// Sets how many weekday Int32 values load_data reads into freewar_start_week.
		/// </summary>
		private const int FREE_WAR_WEEKDAYS = 2;
		public WEEKDAY_TIME freewar_start_time;
		public WEEKDAY_TIME freewar_end_time;
		public int freewar_buff_task_id;
		public int freewar_exp_task_id;
		public int freewar_exp_task_deliver_interval;
	 
		public WEEKDAY_TIME banquet_start_time;
		public WEEKDAY_TIME banquet_end_time;
		public int banquet_task_id;
		public int banquet_task_deliver_interval;
		public uint banquet_level_max;
		public uint banquet_levelup_cash_required;
		public float banquet_levelup_exp_enhance_ratio;

		
		/// <summary>
		/// Allocated in load_data with FREE_WAR_WEEKDAYS entries, so it is null before the first
		/// load.
		/// </summary>
		public int[] freewar_start_week;
		public int purgatory_war_start_weekday;
		
		public int banquet_donate_reputation_id;
		public int banquet_donate_reputation_num;
		public int banquet_donate_exp;

		public float luxurious_banquet_exp_enhance_ratio;

		public int[] free_war_award_kp = new int[4];
		public int free_war_award_threshold;

		public LeagueBoss[] arr_league_boss = new LeagueBoss[3];

   public LEAGUE_ACTIVITY_CONFIG()
   {
   }

   public override void load_data(BinaryReader br)
   {
      this.freewar_start_time = new WEEKDAY_TIME();
      this.freewar_start_time.load_data(br);
      this.freewar_end_time = new WEEKDAY_TIME();
      this.freewar_end_time.load_data(br);
      this.freewar_buff_task_id = br.ReadInt32();
      this.freewar_exp_task_id = br.ReadInt32();
      this.freewar_exp_task_deliver_interval = br.ReadInt32();
      
      this.banquet_start_time = new WEEKDAY_TIME();
      this.banquet_start_time.load_data(br);
      this.banquet_end_time = new WEEKDAY_TIME();
      this.banquet_end_time.load_data(br);
      this.banquet_task_id = br.ReadInt32();
      this.banquet_task_deliver_interval = br.ReadInt32();
      this.banquet_level_max = br.ReadUInt32();
      this.banquet_levelup_cash_required = br.ReadUInt32();
      this.banquet_levelup_exp_enhance_ratio = br.ReadSingle();
      // The luxurious ratio comes right after the banquet level-up ratio in the stream, even
      // though its field is declared further down.
      this.luxurious_banquet_exp_enhance_ratio = br.ReadSingle();
      
      this.freewar_start_week = new int[FREE_WAR_WEEKDAYS];
      for (int index = 0; index < FREE_WAR_WEEKDAYS; ++index)
      {
         this.freewar_start_week[index] = br.ReadInt32();
      }
      this.purgatory_war_start_weekday = br.ReadInt32();
      this.banquet_donate_reputation_id = br.ReadInt32();
      this.banquet_donate_reputation_num = br.ReadInt32();
      this.banquet_donate_exp = br.ReadInt32();
      
      // Bosses are read before free_war_award_kp, the reverse of their declaration order. The
      // three bosses take 84 bytes.
      for (int index = 0; index < this.arr_league_boss.Length; ++index)
      {
         this.arr_league_boss[index] = new LEAGUE_ACTIVITY_CONFIG.LeagueBoss();
         this.arr_league_boss[index].load_data(br);
      }
      for (int index = 0; index < this.free_war_award_kp.Length; ++index)
      {
         this.free_war_award_kp[index] = br.ReadInt32();
      }
      // Read last, after the four award values.
      this.free_war_award_threshold = br.ReadInt32();
   }
}
