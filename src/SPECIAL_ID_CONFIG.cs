/*
 * Gathers a large set of game-wide values: prices, item and template ids, drop and pickup effect
 * ids, unlock and tip levels, the newbie exit position, flower gifting, experience compensation,
 * activity, spread and reserved values. load_data reads each one as a 4-byte int, uint or float,
 * and reads arrays element by element, for 912 bytes in total. The stream order mostly follows
 * declaration order but not everywhere, so the sequence of reads in load_data, not the field list,
 * defines the layout.
 */
using System.IO;

	public class SPECIAL_ID_CONFIG : DATA_CONFIG
	{
		public SPECIAL_ID_CONFIG()
		{
		}
		//场景全体聊天的钻石价格
		public int world_chat_cost_money; 
		//扩包裹物品的模板ID
		public int expand_pack_cost_item; 
		//背包可扩展的最大格子数
		public int max_pack_size; 
		//作为死亡掉落包时使用的npc/monster 的模板id
		public uint npc_monster_id_default; 
		/// <summary>
		/// repu_conf_id and the other conf_id fields are plain ids read as 4-byte values; nothing
		/// in this class resolves them to another config.
		/// </summary>
		public uint repu_conf_id; 
		//玩家休闲经验加成的配置ID
		public uint player_levelexp_conf_id; 
		//玩家可与之默认战斗的阵营
		public uint enemy_faction_conf_id; 
		/// <summary>
		/// Six class config ids, 24 bytes, read right after enemy_faction_conf_id and ending at
		/// offset 52.
		/// </summary>
		public uint[] character_class_conf_id = new uint[6]; 
		//默认任务因子配置
		public int default_task_fix_conf_id; 
		//PK值
		public int pk_point_decrease; 
		//花钻布
		public int cost_per_pk_point; 
		//掉落物品相关参数
		public uint drop_money_model; 
		public int drop_process_time; 
		public int money_drop_show_time; 
		public int green_drop_show_time; 
		public int blue_drop_show_time; 
		public int purple_drop_show_time; 
		public uint money_pick_fly_effect; 
		public uint money_fly_reach_effect; 
		public uint servant_stone_born_effect; 
		public uint servant_stone_show_effect; 
		public uint servant_stone_pick_fly_effect; 
		public uint servant_stone_pick_hit_effect; 
		/// <summary>
		/// The four quality effect arrays are read one whole array after another, six uints each,
		/// not interleaved by quality. Reading them in pairs by index would shift every later
		/// value.
		/// </summary>
		public uint[] quality_matter_born_effect = new uint[6]; 
		public uint[] quality_matter_show_effect = new uint[6]; 
		public uint[] quality_pick_fly_effect = new uint[6]; 
		public uint[] quality_pick_hit_effect = new uint[6]; 
		//登录奖励
		public uint[] login_award_item = new uint[7]; 
		//拍卖相关物品的配置
		public int[] auction_deposit_fee = new int[6]; 
		public uint free_lottery_interval; 
		public uint free_lottery_perday; 
		//补体力的令牌
		public uint vital_buy_conf_id; 
		//死后原地复活的物品ID
		public uint instant_revive_id; 
		//原地复活的钻石价格
		public int instant_revive_cash; 
		//快速移动的钻石价格
		public uint quick_goto_cash; 
		//快速移动的道具ID
		public uint quick_goto_item_id; 
		/// <summary>
		/// The two run speeds are floats read between quick_goto_item_id and rename_role_cash.
		/// </summary>
		public float playerRunSpeed; 
		public float playerBattleRunSpeed; 
		//
		//	结盟相关配置
		//
		public int rename_role_cash; 
		public int rename_league_cash; 
		public uint wipeout_cost_item; 
		public int wipeout_cost_item_num; 
		public int reset_normal_instanc_cash_tid; 
		public int reset_hero_instance_cash_tid; 
		public int reset_hell_instance_cash_tid; 
		public int reset_inferno_instance_cash_tid; 
		public int buy_pvpladder_cash_tid; 
		public int leave_newbie_world_tid; 
		public float leave_newbie_x; 
		public float leave_newbie_y; 
		public float leave_newbie_z; 
		/// <summary>
		/// effect_require_gem_lvl and effect_require_enhance_lvl each read all 20 ints, 80 bytes
		/// apiece. The second array ends at offset 508.
		/// </summary>
		public int[] effect_require_gem_lvl = new int[20]; 
		public int[] effect_require_enhance_lvl = new int[20]; 
		public uint refresh_bounty_task_tid; 
		public int refresh_bounty_task_cash; 
		public int quick_action_lvl_unlock_skin; 
		public int quick_action_lvl_active_flash; 
		public int quick_action_lvl_active_servant; 
		public int quick_action_lvl_unlock_mount; 
		public int quick_action_lvl_free_lottery; 
		public int quick_action_lvl_upgrade_adventure; 
		public int skill_tip_level; 
		public int passive_skill_tip_level; 
		public int active_servant_tip_level; 
		public int daily_tip_level; 
		public int achievement_tip_level; 
		public int activity_tip_level; 
		public int skin_tip_level; 
		public int flash_tip_level; 
		public int lottery_tip_level; 
		public int sacrifice_level; 
		public int send_mail_cost_money; 
		public int gem_inlay_money; 
		public int gem_unlay_money; 
		/// <summary>
		/// send_flowers and senf_flower_discount are declared here, but load_data reads them after
		/// flower_item_id and flower_item_price. Reordering either the reads or the data would
		/// misplace every value that follows.
		/// </summary>
		public int[] send_flowers = new int[4]; 
		public float[] senf_flower_discount = new float[4]; 
		public int flower_item_id; 
		public int flower_item_price; 
		public int send_flower_recv_money; 
		public int recv_flower_recv_cash; 
		public int[] unlock_effect_required_player_lvl = new int[20]; 
		/// <summary>
		/// ExpCompensate is a struct, so its three slots exist from construction and load_data
		/// writes them in place. Each takes 12 bytes: a float, then two ints.
		/// </summary>
		public struct ExpCompensate
		{
			public float compensate_exp_ratio; 
			public int compensate_exp_item; 
			public int compensate_exp_item_num; 
		}
		public ExpCompensate[] compensate_exp_info = new ExpCompensate[3]; 
		/// <summary>
		/// Each Activity_Internal entry takes 8 bytes, an int then a float, and both slots are
		/// always read.
		/// </summary>
		public struct Activity_Internal
		{
			public int min; 
			public float bind_adjust_ratio; 
		}
		public Activity_Internal[] activity_info = new Activity_Internal[2]; 
		public int spread_living_days; 
		public int spread_follower_count_max; 
		public int spread_follower_level_max; 
		public int spread_gift_id; 
		public int spread_award_level; 
		public int spread_award_tid; 
		public int spread_award_count; 
		public int extra_altar_award_task_id; 
		public int sacrifice_max_help_num; 
		public int sacrifice_refresh_interval; 
		public int random_store_refresh_interval; 
		public int rename_role_item_tid; 
		public int wipeout_bounty_task_min_vip_level; 
		public int wipeout_bounty_task_cash; 
		public int auction_cell_max_num; 
		/// <summary>
		/// Twenty ints read at the very end, filling the last 80 bytes of the 912-byte record.
		/// </summary>
		public int[] reserved_int = new int[20]; 
		public override void load_data(BinaryReader br)
		{
			// Each read advances the stream by 4 bytes. The running offset reaches 52 after
			// character_class_conf_id, 260 after auction_deposit_fee and 508 after
			// effect_require_enhance_lvl.
			this.world_chat_cost_money =br.ReadInt32();
			this.expand_pack_cost_item =br.ReadInt32();
			this.max_pack_size =br.ReadInt32();
			this.npc_monster_id_default =br.ReadUInt32();
			this.repu_conf_id =br.ReadUInt32();
			this.player_levelexp_conf_id =br.ReadUInt32();
			this.enemy_faction_conf_id =br.ReadUInt32();
			for (int i = 0; i < this.character_class_conf_id.Length; i++) 
			{
				this.character_class_conf_id[i] =br.ReadUInt32();
			}
			this.default_task_fix_conf_id =br.ReadInt32();
			this.pk_point_decrease =br.ReadInt32();
			this.cost_per_pk_point =br.ReadInt32();
			this.drop_money_model =br.ReadUInt32();
			this.drop_process_time =br.ReadInt32();
			this.money_drop_show_time =br.ReadInt32();
			this.green_drop_show_time =br.ReadInt32();
			this.blue_drop_show_time =br.ReadInt32();
			this.purple_drop_show_time =br.ReadInt32();
			this.money_pick_fly_effect =br.ReadUInt32();
			this.money_fly_reach_effect =br.ReadUInt32();
			this.servant_stone_born_effect =br.ReadUInt32();
			this.servant_stone_show_effect =br.ReadUInt32();
			this.servant_stone_pick_fly_effect =br.ReadUInt32();
			this.servant_stone_pick_hit_effect =br.ReadUInt32();
			for (int i = 0; i < this.quality_matter_born_effect.Length; i++) 
			{
				this.quality_matter_born_effect[i] =br.ReadUInt32();
			}
			for (int i = 0; i < this.quality_matter_show_effect.Length; i++) 
			{
				this.quality_matter_show_effect[i] =br.ReadUInt32();
			}
			for (int i = 0; i < this.quality_pick_fly_effect.Length; i++) 
			{
				this.quality_pick_fly_effect[i] =br.ReadUInt32();
			}
			for (int i = 0; i < this.quality_pick_hit_effect.Length; i++) 
			{
				this.quality_pick_hit_effect[i] =br.ReadUInt32();
			}
			for (int i = 0; i < this.login_award_item.Length; i++) 
			{
				this.login_award_item[i] =br.ReadUInt32();
			}
			for (int i = 0; i < this.auction_deposit_fee.Length; i++) 
			{
				this.auction_deposit_fee[i] =br.ReadInt32();
			}
			// This run of 22 single values goes from offset 260 to 348 and ends with the newbie
			// exit position.
			this.free_lottery_interval =br.ReadUInt32();
			this.free_lottery_perday =br.ReadUInt32();
			this.vital_buy_conf_id =br.ReadUInt32();
			this.instant_revive_id =br.ReadUInt32();
			this.instant_revive_cash =br.ReadInt32();
			this.quick_goto_cash =br.ReadUInt32();
			this.quick_goto_item_id =br.ReadUInt32();
			// ReadSingle decodes 4 bytes as an IEEE 754 single. The width equals that of the
			// integer reads around it, so a wrong reader here would shift no offset but would give
			// a wrong value.
			this.playerRunSpeed =br.ReadSingle();
			this.playerBattleRunSpeed =br.ReadSingle();
			this.rename_role_cash =br.ReadInt32();
			this.rename_league_cash =br.ReadInt32();
			this.wipeout_cost_item =br.ReadUInt32();
			this.wipeout_cost_item_num =br.ReadInt32();
			this.reset_normal_instanc_cash_tid =br.ReadInt32();
			this.reset_hero_instance_cash_tid =br.ReadInt32();
			this.reset_hell_instance_cash_tid =br.ReadInt32();
			this.reset_inferno_instance_cash_tid =br.ReadInt32();
			this.buy_pvpladder_cash_tid =br.ReadInt32();
			this.leave_newbie_world_tid =br.ReadInt32();
			// leave_newbie_x, y and z are read one after another as a single position, after
			// leave_newbie_world_tid.
			this.leave_newbie_x =br.ReadSingle();
			this.leave_newbie_y =br.ReadSingle();
			this.leave_newbie_z =br.ReadSingle();
			for (int i = 0; i < this.effect_require_gem_lvl.Length; i++) 
			{
				this.effect_require_gem_lvl[i] =br.ReadInt32();
			}
			for (int i = 0; i < this.effect_require_enhance_lvl.Length; i++) 
			{
				this.effect_require_enhance_lvl[i] =br.ReadInt32();
			}
			this.refresh_bounty_task_tid =br.ReadUInt32();
			this.refresh_bounty_task_cash =br.ReadInt32();
			this.quick_action_lvl_unlock_skin =br.ReadInt32();
			this.quick_action_lvl_active_flash =br.ReadInt32();
			this.quick_action_lvl_active_servant =br.ReadInt32();
			this.quick_action_lvl_unlock_mount =br.ReadInt32();
			this.quick_action_lvl_free_lottery =br.ReadInt32();
			this.quick_action_lvl_upgrade_adventure =br.ReadInt32();
			this.skill_tip_level =br.ReadInt32();
			this.passive_skill_tip_level =br.ReadInt32();
			this.active_servant_tip_level =br.ReadInt32();
			this.daily_tip_level =br.ReadInt32();
			this.achievement_tip_level =br.ReadInt32();
			this.activity_tip_level =br.ReadInt32();
			this.skin_tip_level =br.ReadInt32();
			this.flash_tip_level =br.ReadInt32();
			this.lottery_tip_level =br.ReadInt32();
			this.sacrifice_level =br.ReadInt32();
			this.send_mail_cost_money =br.ReadInt32();
			this.gem_inlay_money =br.ReadInt32();
			this.gem_unlay_money =br.ReadInt32();
			// flower_item_id and flower_item_price sit at offsets 592 and 596, so send_flowers
			// begins at 600.
			this.flower_item_id =br.ReadInt32();
			this.flower_item_price =br.ReadInt32();
			for (int i = 0; i < this.send_flowers.Length; i++) 
			{
				this.send_flowers[i] =br.ReadInt32();
			}
			for (int i = 0; i < this.senf_flower_discount.Length; i++) 
			{
				this.senf_flower_discount[i] =br.ReadSingle();
			}
			this.send_flower_recv_money =br.ReadInt32();
			this.recv_flower_recv_cash =br.ReadInt32();
			for (int i = 0; i < this.unlock_effect_required_player_lvl.Length; i++) 
			{
				this.unlock_effect_required_player_lvl[i] =br.ReadInt32();
			}
			// The struct slots are written through the array index, so no element is created here.
			for (int i = 0; i < this.compensate_exp_info.Length ; i++) 
			{
				this.compensate_exp_info[i].compensate_exp_ratio =br.ReadSingle();
				this.compensate_exp_info[i].compensate_exp_item =br.ReadInt32();
				this.compensate_exp_info[i].compensate_exp_item_num =br.ReadInt32();
			}
			for (int i = 0; i < this.activity_info.Length ; i++) 
			{
				this.activity_info[i].min =br.ReadInt32();
				this.activity_info[i].bind_adjust_ratio =br.ReadSingle();
			}
			this.spread_living_days =br.ReadInt32();
			this.spread_follower_count_max =br.ReadInt32();
			this.spread_follower_level_max =br.ReadInt32();
			this.spread_gift_id =br.ReadInt32();
			this.spread_award_level =br.ReadInt32();
			this.spread_award_tid =br.ReadInt32();
			this.spread_award_count =br.ReadInt32();
			this.extra_altar_award_task_id =br.ReadInt32();
			this.sacrifice_max_help_num =br.ReadInt32();
			this.sacrifice_refresh_interval =br.ReadInt32();
			this.random_store_refresh_interval =br.ReadInt32();
			this.rename_role_item_tid =br.ReadInt32();
			this.wipeout_bounty_task_min_vip_level =br.ReadInt32();
			this.wipeout_bounty_task_cash =br.ReadInt32();
			this.auction_cell_max_num =br.ReadInt32();
			for (int i = 0; i < this.reserved_int.Length; i++) 
			{
				this.reserved_int[i] =br.ReadInt32();
			}
		}
	}
