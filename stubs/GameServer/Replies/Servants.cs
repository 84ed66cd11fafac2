// Stand-in for the game's game server: servants. A new role is given the grey fox (active, one star, in the
// first of two summon slots), the soulstones of the three servants (the minion pack) and exp stones; the full
// data brings its servants, shapes and summon slots (SERVANT_DATA). Activating a servant or raising its star
// (SERVANT_UPGRADE) takes its soulstones as the common servant config (1122) asks, feeding an exp stone
// (PLAYER_FEED_SERVANT) raises its experience and, up to the role's level, its level (the level table 1123);
// both are answered with the changed servant (SERVANT_UPGRADE_RE, SERVANT_GAIN_EXP, SERVANT_INFO_CHANGE) and
// the changed pack. Summoning and recalling (SUMMON_SERVANT) fill and empty the slots (SERVANT_SUMMON_RE), a
// slot is bought with money (SUMMON_LOCATION_UNLOCK); a shape whose servants are met is unlocked
// (PLAYER_UNLOCK_SERVANT_SHAPE: SERVANT_UNLOCK_SHAPE), and an unlocked one taken on with its fortune skill
// (ACTIVE_SERVANT_SKILL: PLAYER_CHANGE_SERVANT_SHAPE). A servant drawn in the lottery is activated, or comes
// as its soulstones when it is held (SERVANT_INFO_CHANGE, the minion pack). A servant's stats are the client's formulas over its
// config (UEServantUitl).
using System;
using System.Collections.Generic;
using System.Linq;
using LANRAREL;
using LANRAREL.Common;

namespace GameServer
{
	sealed class ServantState
	{
		public uint Tid;
		public byte Star, Level = 1;
		public long Exp;
	}

	sealed partial class Role
	{
		/// <summary>The active servants, by template; the summon slots (0: empty) and how many are open.</summary>
		public readonly Dictionary<uint, ServantState> Servants = new Dictionary<uint, ServantState>();
		public readonly uint[] Summoned = new uint[5];
		public byte SummonSlots = 2;
		/// <summary>The unlocked shapes, the one taken on (0: none); set once the first servant is given.</summary>
		public readonly List<uint> ServantShapes = new List<uint>();
		public uint ServantShape;
		public bool ServantsGiven;
	}

	static class Servants
	{
		const uint CommonConfig = 1122, LevelConfig = 1123;
		const uint GreyFox = 1911;
		/// <summary>A new role's soulstones (the minion pack) and exp stones (the items pack).</summary>
		static readonly int[][] FirstStones = { new[] { 19101, 25 }, new[] { 19102, 5 }, new[] { 19103, 10 } };
		static readonly int[][] FirstExpStones = { new[] { 19111, 5 }, new[] { 19112, 2 } };
		/// <summary>A servant skill's fight value a level (its essence's exp_fight_value in Data&amp;skill_expression).</summary>
		static readonly Dictionary<uint, int> SkillFightValue = new Dictionary<uint, int> { { 1901, 20 }, { 1902, 20 }, { 1903, 30 }, { 1904, 30 } };

		const short Ok = 0;

		static SERVANT_COMMNON_CONFIG Common { get { return AppData.Get<SERVANT_COMMNON_CONFIG>(CommonConfig); } }

		public static void SendAll(Link link)
		{
			Role r = link.Role;
			bool given = false;
			lock (World.Lock)
			{
				if (!r.ServantsGiven)
				{
					r.ServantsGiven = given = true;
					r.Servants[GreyFox] = new ServantState { Tid = GreyFox, Star = 1 };
					r.Summoned[0] = GreyFox;
					foreach (int[] s in FirstStones)
						r.AddItem(Items.MinionPack, s[0], s[1]);
					foreach (int[] s in FirstExpStones)
						r.AddItem(Items.NormalPack, s[0], s[1]);
				}
			}
			if (given)
			{
				Items.SendPack(link, Items.NormalPack);
				Items.SendPack(link, Items.MinionPack);
			}
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.SERVANT_DATA);
			lock (World.Lock)
			{
				os.marshal((short)r.Servants.Count);
				foreach (ServantState s in r.Servants.Values)
					Info(os, s);
				os.marshal((short)r.ServantShapes.Count);
				foreach (uint shape in r.ServantShapes)
					os.marshal(shape);
				os.marshal(r.SummonSlots);
				List<int> slots = Enumerable.Range(0, r.Summoned.Length).Where(i => r.Summoned[i] != 0).ToList();
				os.marshal((byte)slots.Count);
				foreach (int i in slots)
					os.marshal(r.Summoned[i]).marshal((sbyte)i);
			}
			link.SendCommand(os);
		}

		static float Coefficient(int star)
		{
			SERVANT_COMMNON_CONFIG c = Common;
			return c != null && star >= 1 && star <= c.star_conf.Length ? c.star_conf[star - 1].coefficient : 0f;
		}

		static int Prop(int init, float grow, int level, int star)
		{
			return init + (int)Math.Floor(grow * (level - 1) * Coefficient(star));
		}

		/// <summary>A servant as the client reads it (InfoServant): its stars, level, exp, stats and skill points.</summary>
		static void Info(OctetsStreamLE os, ServantState s)
		{
			SERVANT_CONFIG c = AppData.Get<SERVANT_CONFIG>(s.Tid);
			SERVANT_COMMNON_CONFIG common = Common;
			int attack = Prop(c.init_attack, c.attack_grow, s.Level, s.Star);
			int defence = Prop(c.init_defense, c.defense_grow, s.Level, s.Star);
			int hp = Prop(c.init_hp, c.hp_grow, s.Level, s.Star);
			int skillLevel = common != null && s.Star >= 1 && s.Star <= common.skill_star_scale.Length ? (int)common.skill_star_scale[s.Star - 1] : 0;
			List<SERVANT_CONFIG.SERVANT_SKILL> skills = c.skills.Where(k => k != null && k.skill_id > 0).ToList();
			int skillPower = 0, value;
			foreach (SERVANT_CONFIG.SERVANT_SKILL k in skills)
				if (SkillFightValue.TryGetValue(k.skill_id, out value))
					skillPower += value * skillLevel;
			int fight = skillPower + attack * 5 + defence * 15 + (int)Math.Ceiling(hp * 0.3f);
			os.marshal(s.Tid).marshal(s.Star).marshal(s.Level).marshal(s.Exp);
			os.marshal(fight).marshal(attack).marshal(defence).marshal(hp);
			os.marshal((short)skills.Count);
			foreach (SERVANT_CONFIG.SERVANT_SKILL k in skills)
				os.marshal((ushort)k.skill_id).marshal((int)(k.init_point * Coefficient(s.Star)));
		}

		static void SendInfo(Link link, ServantState s)
		{
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.SERVANT_INFO_CHANGE);
			lock (World.Lock)
				Info(os, s);
			link.SendCommand(os);
		}

		static int Count(Role r, int tid)
		{
			return r.Items.Where(i => i.Tid == tid).Sum(i => i.Count);
		}

		/// <summary>Takes n of tid from the role's stacks (the caller has counted them).</summary>
		static void Take(Role r, int tid, int n)
		{
			foreach (Item it in r.Items.Where(i => i.Tid == tid).OrderBy(i => i.Slot).ToList())
			{
				int t = Math.Min(n, it.Count);
				it.Count -= t;
				n -= t;
				if (it.Count == 0)
					r.Items.Remove(it);
				if (n == 0)
					break;
			}
		}

		/// <summary>A servant drawn in the lottery (Lottery): a servant the role lacks is activated at its first stars;
		/// one it holds comes as the soulstones its activation takes.</summary>
		public static void Drawn(Link link, uint tid)
		{
			Role r = link.Role;
			SERVANT_CONFIG c = AppData.Get<SERVANT_CONFIG>(tid);
			SERVANT_COMMNON_CONFIG common = Common;
			ServantState s = null;
			int stones = 0;
			lock (World.Lock)
			{
				if (!r.Servants.ContainsKey(tid))
					r.Servants[tid] = s = new ServantState { Tid = tid, Star = (byte)c.init_star };
				else
					for (int i = 0; i < c.init_star && i < common.star_conf.Length; i++)
						stones += common.star_conf[i].cost_stone_num;
			}
			if (s != null)
			{
				link.Log("servant " + tid + " drawn: activated, " + s.Star + " stars");
				SendInfo(link, s);
			}
			else
			{
				link.Log("servant " + tid + " drawn, held already: " + stones + " soulstones");
				Economy.Give(link, (int)c.stone_id, stones);
			}
		}

		[Command(UEGSCmdC2S.SERVANT_UPGRADE)]
		static void Upgrade(Link link, OctetsStreamLE cmd)
		{
			uint tid = cmd.unmarshal_uint();
			Role r = link.Role;
			SERVANT_CONFIG c = AppData.Get<SERVANT_CONFIG>(tid);
			SERVANT_COMMNON_CONFIG common = Common;
			GS_ERROR ret = GS_ERROR.ERR_SUCCESS;
			ServantState s = null;
			lock (World.Lock)
			{
				r.Servants.TryGetValue(tid, out s);
				int cost = 0;
				if (c == null || common == null)
					ret = GS_ERROR.ERR_SERVANT_NO_ACTIVE;
				else if (s == null)
				{
					for (int i = 0; i < c.init_star && i < common.star_conf.Length; i++)
						cost += common.star_conf[i].cost_stone_num;
				}
				else if (s.Star >= common.star_conf.Length)
					ret = GS_ERROR.ERR_SERVANT_UPGRADE_MAX_STAR_NUM;
				else
					cost = common.star_conf[s.Star].cost_stone_num;
				if (ret == GS_ERROR.ERR_SUCCESS && Count(r, (int)c.stone_id) < cost)
					ret = GS_ERROR.ERR_SERVANT_UPGRADE_ITEM;
				if (ret == GS_ERROR.ERR_SUCCESS)
				{
					Take(r, (int)c.stone_id, cost);
					if (s == null)
						r.Servants[tid] = s = new ServantState { Tid = tid, Star = (byte)c.init_star };
					else
						s.Star++;
				}
			}
			if (ret != GS_ERROR.ERR_SUCCESS)
			{
				link.Log("servant " + tid + " not raised: " + ret);
				link.SendCommand(Replies.Command(UEGSCmdS2C.SERVANT_UPGRADE_RE).marshal((short)ret).marshal(tid).marshal((byte)0));
				return;
			}
			link.Log("servant " + tid + ": " + s.Star + " stars");
			Items.SendPack(link, Items.MinionPack);
			link.SendCommand(Replies.Command(UEGSCmdS2C.SERVANT_UPGRADE_RE).marshal(Ok).marshal(tid).marshal(s.Star));
			SendInfo(link, s);
		}

		[Command(UEGSCmdC2S.PLAYER_FEED_SERVANT)]
		static void Feed(Link link, OctetsStreamLE cmd)
		{
			uint tid = cmd.unmarshal_uint(), stone = cmd.unmarshal_uint();
			short num = cmd.unmarshal_short();
			Role r = link.Role;
			MINION_MATERIAL_ESSENCE m = AppData.Get<MINION_MATERIAL_ESSENCE>(stone, ID_SPACE.ID_SPACE_ESSENCE);
			SERVANT_LEVELEXP_CONFIG levels = AppData.Get<SERVANT_LEVELEXP_CONFIG>(LevelConfig);
			ServantState s;
			long add;
			bool up = false;
			lock (World.Lock)
			{
				int n = Math.Min(num, Count(r, (int)stone));
				if (!r.Servants.TryGetValue(tid, out s) || m == null || levels == null || n <= 0)
					return;
				Take(r, (int)stone, n);
				add = (long)m.material_param * n;
				s.Exp += add;
				while (s.Level < r.Level && s.Level < levels.need_exp.Length && levels.need_exp[s.Level] > 0 && s.Exp >= levels.need_exp[s.Level])
				{
					s.Exp -= levels.need_exp[s.Level];
					s.Level++;
					up = true;
				}
			}
			link.Log("servant " + tid + " fed " + stone + ": level " + s.Level + ", " + s.Exp + " exp");
			Items.SendPack(link, Items.NormalPack);
			link.SendCommand(Replies.Command(UEGSCmdS2C.SERVANT_GAIN_EXP).marshal(tid).marshal(add));
			if (up)
				SendInfo(link, s);
		}

		[Command(UEGSCmdC2S.SUMMON_SERVANT)]
		static void Summon(Link link, OctetsStreamLE cmd)
		{
			byte count = cmd.unmarshal_byte();
			Role r = link.Role;
			List<KeyValuePair<uint, sbyte>> done = new List<KeyValuePair<uint, sbyte>>();
			GS_ERROR ret = GS_ERROR.ERR_SUCCESS;
			lock (World.Lock)
			{
				for (int k = 0; k < count; k++)
				{
					uint tid = cmd.unmarshal_uint();
					sbyte loc = cmd.unmarshal_sbyte();
					int at = Array.IndexOf(r.Summoned, tid);
					if (loc < 0)
					{
						if (at < 0)
							continue;
						r.Summoned[at] = 0;
						done.Add(new KeyValuePair<uint, sbyte>(tid, -1));
						continue;
					}
					if (!r.Servants.ContainsKey(tid))
					{
						ret = GS_ERROR.ERR_SERVANT_NO_ACTIVE;
						break;
					}
					if (loc >= r.SummonSlots)
					{
						ret = GS_ERROR.ERR_SERVANT_SUMMON_NO_SPACE;
						break;
					}
					// the servant leaves its old slot, and the slot's servant is recalled
					if (at >= 0)
					{
						r.Summoned[at] = 0;
						done.Add(new KeyValuePair<uint, sbyte>(tid, -1));
					}
					if (r.Summoned[loc] != 0)
						done.Add(new KeyValuePair<uint, sbyte>(r.Summoned[loc], -1));
					r.Summoned[loc] = tid;
					done.Add(new KeyValuePair<uint, sbyte>(tid, loc));
				}
			}
			link.Log("summon: " + string.Join(", ", done.Select(d => d.Key + "@" + d.Value)) + (ret != GS_ERROR.ERR_SUCCESS ? " (" + ret + ")" : ""));
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.SERVANT_SUMMON_RE).marshal((short)ret).marshal((byte)done.Count);
			foreach (KeyValuePair<uint, sbyte> d in done)
				os.marshal(d.Key).marshal(d.Value);
			link.SendCommand(os);
		}

		[Command(UEGSCmdC2S.SUMMON_LOCATION_UNLOCK)]
		static void UnlockSlot(Link link, OctetsStreamLE cmd)
		{
			Role r = link.Role;
			SERVANT_COMMNON_CONFIG common = Common;
			GS_ERROR ret = GS_ERROR.ERR_SUCCESS;
			lock (World.Lock)
			{
				if (common == null || r.SummonSlots >= r.Summoned.Length)
					ret = GS_ERROR.ERR_SERVANT_UNLOCK_NOMORE;
				else if (r.Level < common.summon_pos_unlock_level[r.SummonSlots])
					ret = GS_ERROR.ERR_SERVANT_ACTIVE_LEVEL;
				else if (r.Money < common.summon_pos_unlock_price[r.SummonSlots])
					ret = GS_ERROR.ERR_SERVANT_UNLOCK_MONEY;
				else
				{
					r.Money -= common.summon_pos_unlock_price[r.SummonSlots];
					r.SummonSlots++;
				}
			}
			link.Log("summon slots: " + r.SummonSlots + (ret != GS_ERROR.ERR_SUCCESS ? " (" + ret + ")" : ""));
			if (ret == GS_ERROR.ERR_SUCCESS)
				Items.SendMoney(link);
			link.SendCommand(Replies.Command(UEGSCmdS2C.SERVANT_UNLOCK_SUMMON_LOCATION_RE).marshal((short)ret).marshal(r.SummonSlots));
		}

		[Command(UEGSCmdC2S.PLAYER_UNLOCK_SERVANT_SHAPE)]
		static void UnlockShape(Link link, OctetsStreamLE cmd)
		{
			uint shape = cmd.unmarshal_uint();
			Role r = link.Role;
			SERVANT_SHAPE_CONFIG c = AppData.Get<SERVANT_SHAPE_CONFIG>(shape);
			lock (World.Lock)
			{
				ServantState s;
				if (c == null || r.ServantShapes.Contains(shape) || !c.servant_requires.All(q => q.req_unlock_servant_id == 0
					|| (r.Servants.TryGetValue(q.req_unlock_servant_id, out s) && s.Star >= q.req_servant_star && s.Level >= q.req_servant_level)))
				{
					link.Log("shape " + shape + " not unlocked");
					return;
				}
				r.ServantShapes.Add(shape);
			}
			link.Log("shape " + shape + " unlocked");
			link.SendCommand(Replies.Command(UEGSCmdS2C.SERVANT_UNLOCK_SHAPE).marshal(shape));
		}

		[Command(UEGSCmdC2S.ACTIVE_SERVANT_SKILL)]
		static void TakeShape(Link link, OctetsStreamLE cmd)
		{
			uint shape = cmd.unmarshal_uint();
			Role r = link.Role;
			lock (World.Lock)
			{
				if (!r.ServantShapes.Contains(shape))
					return;
				r.ServantShape = shape;
			}
			link.Log("shape " + shape + " taken on");
			link.SendCommand(Replies.Command(UEGSCmdS2C.PLAYER_CHANGE_SERVANT_SHAPE).marshal(r.Id).marshal(shape));
		}
	}
}
