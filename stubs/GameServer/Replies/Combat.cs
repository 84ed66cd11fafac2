// Stand-in for the game's game server: the role in combat. Its stats (OWN_EXT_PROP: the most HP and MP,
// attack, armour, damage, defence, run speed) and its state (SELF_INFO_0: level, HP, MP) come with its full data,
// reckoned from its profession and level: HP, attack, armour, damage and defence as the first level band of the
// class configs of the app package gives them and a level raises them (warrior 120 HP and 12 more a level, mage
// 90 and 9; damage 2 more at both ends, defence 1), MP the stand-in's own (40 and 2 more a level, mage 80 and 4);
// so do its skills (HOST_SKILL_DATA, and BRANCH_DATA for the skill
// screen): the profession's normal attack and four skills, three not learned yet, and the bloodline skills
// of its class config, none learned (the bloodline tab's; not in BRANCH_DATA, which is the active skills'). LEARN_SKILL
// raises a skill by a level for the money the skill's learn record asks (the skills.txt costs),
// refusing one that would pass the role's level or its money (and the wolf pelts a level of Wolf Blood takes). PLAYER_SET_FORCE_ATTACK keeps the PK
// mode the role chose (it comes with the full data, peace at first). SWITCH_BRANCH changes the role's
// skill branch to the other of its profession's two (SwitchProf table: 1 or 2), once its adventure
// level allows a change (3, as UEGlobal.CanChangeBranch asks), answered by SWITCH_BRANCH_RE and the
// new branch's BRANCH_DATA; any other request is refused with a non-zero result.
using System.Collections.Generic;
using LANRAREL;
using LANRAREL.Common;

namespace GameServer
{
	sealed partial class Role
	{
		public int Hp = -1, Mp = -1;
		/// <summary>Its skills and their levels (0: known but not learned), made with its first full data.</summary>
		public SortedDictionary<int, byte> Skills;
		/// <summary>Fighting: attacked or attacking since it last rested.</summary>
		public bool Fighting;
		/// <summary>How often it has died (the revive dialog's count).</summary>
		public int Deaths;
		/// <summary>Its PK mode (the PVP mask of UENetDef.PVP_ATTACK_MODEL): peace at first.</summary>
		public sbyte PkMask = UENetDef.PVP_ATTACK_MODEL.PVPMODEL_JUSTICE;
		/// <summary>Its skill branch: 0 until it chooses one of its profession's two.</summary>
		public byte Branch;
		/// <summary>Its adventure level (PLAYER_REPU_ADVENTURE_LEVEL), 0 at first.</summary>
		public int AdventureLevel;

		public int MaxHp
		{
			get { return Prof == 3 ? 90 + 9 * (Level - 1) : 120 + 12 * (Level - 1); }
		}

		public int MaxMp
		{
			get { return Prof == 3 ? 80 + 4 * (Level - 1) : 40 + 2 * (Level - 1); }
		}

		/// <summary>The special-id config naming the professions' class configs.</summary>
		const uint SpecialIds = 57;

		/// <summary>Its profession's class config (its level bands, its QTE).</summary>
		public CHARACTER_CLASS_CONFIG ClassConfig
		{
			get { return AppData.Get<CHARACTER_CLASS_CONFIG>(AppData.Get<SPECIAL_ID_CONFIG>(SpecialIds).character_class_conf_id[Prof]); }
		}
	}

	static class Combat
	{
		const float RunSpeed = 5f;
		/// <summary>The profession's normal attack, its four skills (the last three not learned yet) and the
		/// normal attack's second and third strikes (SkillShortcutConfig, skills.txt; the runes, locked, are
		/// not the role's yet), the QTE's two skills (Qte.cs), and what
		/// learning the next level costs from each level (their SDT_SKILL_LEARN upgradeMoney).</summary>
		static readonly Dictionary<byte, int[]> ProfSkills = new Dictionary<byte, int[]> { { 1, new[] { 1, 1701, 1702, 1710, 1711, 1706, 1707, 3461, 3462 } }, { 3, new[] { 2, 1703, 1704, 1724, 1725, 1708, 1709, 3461, 3462 } } };
		static readonly Dictionary<int, int[]> LearnCost = new Dictionary<int, int[]>
		{
			{ 1, new[] { 30, 80, 150 } }, { 2, new[] { 30, 80, 150 } },
			{ 1701, new[] { 50, 120, 200 } }, { 1702, new[] { 80, 160, 260 } },
			{ 1703, new[] { 50, 120, 200 } }, { 1704, new[] { 80, 160, 260 } },
			{ 1710, new[] { 100, 200, 300 } }, { 1711, new[] { 100, 200, 300 } }, { 1724, new[] { 100, 200, 300 } }, { 1725, new[] { 100, 200, 300 } },
			{ 1750, new[] { 100, 200, 300, 400 } },
		};
		/// <summary>The item a level of a skill costs besides money, and how many from each level (SDT_SKILL_LEARN
		/// upgrade_tool_id, upgradetool_num): Wolf Blood takes wolf pelts.</summary>
		static readonly Dictionary<int, KeyValuePair<int, int[]>> LearnItem = new Dictionary<int, KeyValuePair<int, int[]>>
		{
			{ 1750, new KeyValuePair<int, int[]>(18004, new[] { 1, 2, 3, 4 }) },
		};
		/// <summary>The bloodline skills of both professions' class configs (data_base.txt: two stages of a main skill and two runes).</summary>
		static readonly int[] BloodSkills = { 1750, 1751, 1752, 1753, 1754, 1755 };
		/// <summary>The skills a role learns (level 0 to 1) only from level 2 (their init_unlock_level).</summary>
		static readonly HashSet<int> FromLevel2 = new HashSet<int> { 1702, 1710, 1711, 1704, 1724, 1725, 1750 };

		/// <summary>The role's stats, state and skills, as its full data brings them.</summary>
		public static void Stats(Link link)
		{
			ExtProp(link);
			State(link);
			SendSkills(link);
			link.SendCommand(Replies.Command(UEGSCmdS2C.PLAYER_SET_FORCE_ATTACK_RE).marshal(link.Role.PkMask));
		}

		/// <summary>The PK mode the role chose (peace or kill), kept and confirmed.</summary>
		[Command(UEGSCmdC2S.PLAYER_SET_FORCE_ATTACK)]
		static void SetPvpModel(Link link, OctetsStreamLE cmd)
		{
			link.Role.PkMask = cmd.unmarshal_sbyte();
			link.Log("PK mode " + link.Role.PkMask);
			link.SendCommand(Replies.Command(UEGSCmdS2C.PLAYER_SET_FORCE_ATTACK_RE).marshal(link.Role.PkMask));
		}

		/// <summary>The role's stats (OWN_EXT_PROP), reckoned from its profession and level (attack, armour, damage and
		/// defence: its class config's first level band, raised each level as DlgLevelUnlock shows); with tips (a
		/// level-up) the client shows what rose (DlgTipProp).</summary>
		static void ExtProp(Link link, bool tips = false)
		{
			Role r = link.Role;
			CHARACTER_CLASS_CONFIG.PROF_LVL_PROP p = r.ClassConfig.lvl_prop_data[0];
			int n = r.Level - p.level_required;
			if (r.Hp < 0 || r.Hp > r.MaxHp) r.Hp = r.MaxHp;
			if (r.Mp < 0 || r.Mp > r.MaxMp) r.Mp = r.MaxMp;
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.OWN_EXT_PROP);
			os.marshal((byte)(tips ? 1 : 0)).marshal(r.MaxHp).marshal(r.MaxMp).marshal(100);	// tips; the most HP, MP, XP
			for (int i = 0; i < 2 + 2 + 2 + 5 + 5 + 1 + 15 + 15; i++)			// regeneration, damage and defence
				os.marshal(0);													// corrections, luck, masteries, resistances
			os.marshal(RunSpeed).marshal(RunSpeed).marshal(RunSpeed);			// run, mount, fly
			os.marshal((int)(p.hit + n * p.lvlup_hit)).marshal((int)(p.evade + n * p.lvlup_evade));		// attack, armour
			os.marshal((int)(p.min_att + n * p.lvlup_min_att)).marshal((int)(p.max_att + n * p.lvlup_max_att));	// damage
			os.marshal((int)(p.defence + n * p.lvlup_defence)).marshal(0).marshal(0);	// defence, spell damage and defence
			os.marshal(0f).marshal(0).marshal(0f).marshal(0).marshal(0f);		// damage ratio, critical rates
			os.marshal(0).marshal(0).marshal(0).marshal(0);						// luck, direct damage, exp and heal add-ons
			link.SendCommand(os);
		}

		/// <summary>The role's level, HP and MP (SELF_INFO_0).</summary>
		public static void State(Link link)
		{
			Role r = link.Role;
			link.SendCommand(Replies.Command(UEGSCmdS2C.SELF_INFO_0).marshal((short)r.Level).marshal((byte)(r.Fighting ? 1 : 0))
				.marshal(r.Hp).marshal(r.MaxHp).marshal(r.Mp).marshal(r.MaxMp).marshal(0).marshal(100));
		}

		static void SendSkills(Link link)
		{
			Role r = link.Role;
			if (r.Skills == null)
			{
				r.Skills = new SortedDictionary<int, byte>();
				int[] skills;
				if (ProfSkills.TryGetValue(r.Prof, out skills))
					for (int i = 0; i < skills.Length; i++)
						r.Skills[skills[i]] = (byte)(i >= 2 && i <= 4 ? 0 : 1);
				foreach (int b in BloodSkills)
					r.Skills[b] = 0;
			}
			OctetsStreamLE data = Replies.Command(UEGSCmdS2C.HOST_SKILL_DATA).marshal((short)r.Skills.Count);
			foreach (KeyValuePair<int, byte> s in r.Skills)
				data.marshal((short)s.Key).marshal(s.Value);
			link.SendCommand(data);
			SendBranch(link);
		}

		/// <summary>The skill screen's branch, the role's: the skills with their levels, no rune active.</summary>
		static void SendBranch(Link link)
		{
			Role r = link.Role;
			OctetsStreamLE branch = Replies.Command(UEGSCmdS2C.BRANCH_DATA).marshal(r.Branch).marshal((ushort)(r.Skills.Count - BloodSkills.Length));
			foreach (KeyValuePair<int, byte> s in r.Skills)
				if (System.Array.IndexOf(BloodSkills, s.Key) < 0)
					branch.marshal((ushort)s.Key).marshal(s.Value);
			for (int i = 0; i < 4; i++)
				branch.marshal((ushort)0);
			link.SendCommand(branch);
		}

		/// <summary>What a cast of the role's skill does to the target: 20 and 8 more a level of the skill.</summary>
		static int Damage(Role r, int skill)
		{
			byte level;
			r.Skills.TryGetValue(skill, out level);
			return 20 + 8 * level;
		}

		/// <summary>How hard the field's wolf bites back, and what killing one is worth (its MONSTER_CONFIG exp).</summary>
		const int WolfBite = 45;
		const int KillExp = 40, KillMoney = 60;
		/// <summary>The seconds before the free revive is offered.</summary>
		const int ReviveDelay = 5;

		/// <summary>The experience a level takes to pass, from the app package's level table (the client's exp bar reads it too).</summary>
		public static long LevelExp(int level)
		{
			return AppData.Get<PLAYER_LEVELEXP_CONFIG>(LevelExpConfig).player_levels[level].need_exp;
		}

		const uint LevelExpConfig = 385;

		/// <summary>
		/// The role gains experience (HOST_EXP, its total in the level); each level it passes raises its
		/// level (LEVEL_UP), its fight value and the welfare's tiers, its stats and its HP and MP to the new most.
		/// </summary>
		public static void GainExp(Link link, long exp)
		{
			Role r = link.Role;
			bool up = false;
			int from = r.Level;
			lock (World.Lock)
			{
				r.Exp += exp;
				while (r.Exp >= LevelExp(r.Level))
				{
					r.Exp -= LevelExp(r.Level);
					r.Level++;
					up = true;
				}
			}
			link.Log("the role gains " + exp + " exp: level " + r.Level + ", " + r.Exp + " exp");
			if (up)
			{
				r.Hp = r.MaxHp;
				r.Mp = r.MaxMp;
				Profile.SendFightValue(link);
				Welfare.SendInfo(link);
				link.SendCommand(Replies.Command(UEGSCmdS2C.LEVEL_UP).marshal(r.Id).marshal((ushort)r.Level));
				ExtProp(link, true);
			}
			State(link);
			link.SendCommand(Replies.Command(UEGSCmdS2C.HOST_EXP).marshal(r.Exp));
			if (up)
				Guidance.LeveledUp(link, from);
		}
		const float Reach = 6f;

		/// <summary>
		/// A cast on the selected NPC: the role performs the skill (OBJECT_PERFORM_SKILL), the target is
		/// struck (OBJECT_BE_ATTACKED) for the skill's damage, or for the damage the cast carries (a QTE stage's, Qte.cs),
		/// the skill ends (STOP_SKILL) and the target's HP falls (NPC_INFO_0); an NPC with no HP left dies (NPC_DIED)
		/// and gives the role its money (PICKUP_MONEY) and experience. A wolf still standing (not a broken boss, Qte.cs) bites back; the role with no HP left
		/// dies (HOST_DIED), with the revive dialog's data (HOST_RESURRECT_INFO).
		/// </summary>
		[Command(UEGSCmdC2S.CAST_SKILL)]
		static void CastSkill(Link link, OctetsStreamLE cmd)
		{
			int skill = cmd.unmarshal_ushort();
			long target = cmd.unmarshal_long();
			// the caster's position and direction
			for (int i = 0; i < 6; i++)
				cmd.unmarshal_float();
			byte qteLevel = cmd.unmarshal_byte();
			Role r = link.Role;
			Resident npc = Presence.Find(target);
			if (r.Hp <= 0 || r.Skills == null || !r.Skills.ContainsKey(skill) || npc == null || npc.Tid == 0 || npc.Hp <= 0)
			{
				Presence.Error(link, GS_ERROR.ERR_SKILL_NOT_AVAILABLE);
				return;
			}
			if (Presence.Distance(r, npc) > Reach)
			{
				Presence.Error(link, GS_ERROR.ERR_OUT_OF_RANGE);
				return;
			}
			byte level = r.Skills[skill];
			int damage = qteLevel > 0 ? qteLevel : Damage(r, skill);
			OctetsStreamLE perform = Replies.Command(UEGSCmdS2C.OBJECT_PERFORM_SKILL).marshal(r.Id).marshal((ushort)skill).marshal(level)
				.marshal((byte)0).marshal((ushort)500).marshal((byte)0).marshal((byte)0).marshal(target);
			for (int i = 0; i < 8; i++)
				perform.marshal(0f);
			link.SendCommand(perform);
			Strike(link, r.Id, target, damage, skill, level);
			// the skill's one stage is over
			link.SendCommand(Replies.Command(UEGSCmdS2C.STOP_SKILL).marshal(r.Id).marshal((ushort)skill).marshal((byte)0));
			lock (World.Lock)
			{
				npc.Hp = System.Math.Max(0, npc.Hp - damage);
				npc.Target = r.Id;
				r.Fighting = true;
			}
			link.Log("skill " + skill + " on " + target + ": " + damage + " damage, " + npc.Hp + " HP left");
			Presence.SendNpcInfo(link, npc);
			if (npc.Hp == 0)
			{
				link.SendCommand(Replies.Command(UEGSCmdS2C.NPC_DIED).marshal(target).marshal(r.Id).marshal(false).marshal(false).marshal((byte)0));
				r.Fighting = false;
				r.Money += KillMoney;
				link.SendCommand(Replies.Command(UEGSCmdS2C.PICKUP_MONEY).marshal(KillMoney));
				GainExp(link, KillExp);
				return;
			}
			if (Qte.Struck(link, npc, skill, damage))
				return;
			// the wolf bites back, with its normal attack
			Strike(link, target, r.Id, WolfBite, (int)AppData.Get<MONSTER_CONFIG>(npc.Tid).id_normal_attack, 1);
			r.Hp = System.Math.Max(0, r.Hp - WolfBite);
			State(link);
			if (r.Hp == 0)
			{
				r.Deaths++;
				r.Fighting = false;
				npc.Target = 0;
				link.Log("the role died (" + r.Deaths + " deaths)");
				link.SendCommand(Replies.Command(UEGSCmdS2C.HOST_DIED).marshal(target).marshal(r.X).marshal(r.Y).marshal(r.Z).marshal(false));
				link.SendCommand(Replies.Command(UEGSCmdS2C.HOST_RESURRECT_INFO).marshal(r.Deaths).marshal(ReviveDelay));
			}
		}

		static void Strike(Link link, long attacker, long victim, int damage, int skill, byte level)
		{
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.OBJECT_BE_ATTACKED).marshal(attacker).marshal(victim).marshal(damage)
				.marshal((ushort)skill).marshal(level).marshal(0).marshal((byte)0);
			for (int i = 0; i < 8; i++)
				os.marshal(0f);
			link.SendCommand(os);
		}

		/// <summary>The revive dialog's buttons: free (1) at 30% of the most HP, paid (0) at full.</summary>
		[Command(UEGSCmdC2S.RESURRECT_AT_ONCE)]
		static void Resurrect(Link link, OctetsStreamLE cmd)
		{
			byte free = cmd.unmarshal_byte();
			Role r = link.Role;
			if (r.Hp > 0)
				return;
			r.Hp = free == 1 ? r.MaxHp * 3 / 10 : r.MaxHp;
			link.Log("the role revived with " + r.Hp + " HP");
			link.SendCommand(Replies.Command(UEGSCmdS2C.PLAYER_REVIVE).marshal(r.Id).marshal((int)(free == 1 ? 0 : 1)).marshal(r.X).marshal(r.Y).marshal(r.Z));
			State(link);
		}

		/// <summary>The role's skill branch changed to the one asked, when its adventure level allows it.</summary>
		[Command(UEGSCmdC2S.SWITCH_BRANCH)]
		static void SwitchBranch(Link link, OctetsStreamLE cmd)
		{
			byte branch = cmd.unmarshal_byte();
			Role r = link.Role;
			if (r.AdventureLevel < 3 || branch < 1 || branch > 2 || branch == r.Branch)
			{
				link.Log("branch " + branch + " refused: the role's branch is " + r.Branch + ", its adventure level " + r.AdventureLevel);
				link.SendCommand(Replies.Command(UEGSCmdS2C.SWITCH_BRANCH_RE).marshal((sbyte)-1).marshal(r.Branch));
				return;
			}
			r.Branch = branch;
			link.Log("branch " + branch + " chosen");
			link.SendCommand(Replies.Command(UEGSCmdS2C.SWITCH_BRANCH_RE).marshal((sbyte)0).marshal(r.Branch));
			SendBranch(link);
		}

		[Command(UEGSCmdC2S.LEARN_SKILL)]
		static void LearnSkill(Link link, OctetsStreamLE cmd)
		{
			int id = cmd.unmarshal_ushort();
			Role r = link.Role;
			byte level;
			int[] cost;
			if (r.Skills == null || !r.Skills.TryGetValue(id, out level) || !LearnCost.TryGetValue(id, out cost) || level >= cost.Length)
			{
				Presence.Error(link, GS_ERROR.ERR_CANNOT_LEARN_SKILL);
				return;
			}
			int price = level > 0 ? cost[level - 1] : 0;
			if (level >= r.Level || (level == 0 && FromLevel2.Contains(id) && r.Level < 2))
			{
				link.Log("skill " + id + " refused: level " + (level + 1) + " is above the role's " + r.Level);
				Presence.Error(link, GS_ERROR.ERR_LEVEL_NOT_MATCH);
				return;
			}
			if (r.Money < price)
			{
				link.Log("skill " + id + " refused: it costs " + price + ", the role has " + r.Money);
				Presence.Error(link, GS_ERROR.ERR_NOT_ENOUGH_MONEY);
				return;
			}
			KeyValuePair<int, int[]> item;
			if (level > 0 && LearnItem.TryGetValue(id, out item) && !Economy.Take(link, item.Key, item.Value[level - 1]))
			{
				link.Log("skill " + id + " refused: it takes " + item.Value[level - 1] + " of item " + item.Key);
				Presence.Error(link, GS_ERROR.ERR_NOT_ENOUGH_MATERIAL);
				return;
			}
			lock (World.Lock)
			{
				r.Money -= price;
				r.Skills[id] = ++level;
			}
			link.Log("skill " + id + " learned: level " + level + " for " + price);
			if (price > 0)
				Items.SendMoney(link);
			link.SendCommand(Replies.Command(UEGSCmdS2C.HOST_LEARN_SKILL).marshal((sbyte)0).marshal((ushort)id).marshal(level).marshal(level));
		}
	}
}