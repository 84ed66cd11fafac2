// Stand-in for the game's servers: engagement, marriage and divorce. A role proposes to a player of
// the field (ENGAGED): one of the same gender, or one engaged or married already, is refused
// (GetEngagedResponse); otherwise the proposal is sent (GetEngagedResponse 0) and the other player,
// who is online, accepts at once: both are engaged (SyncCoupleInfoToClient), and the role is given
// the marriage task (20001), whose notice leads to the wedding, and the wedding attire, which it
// wears (the client lets only a role in it marry). Asking to marry (GET_MARRIED) the one it is
// engaged to is sent (GetMarriedResponse 0) and agreed to at once: both are married. Asking
// for a divorce (Divorce 0) is agreed to by the spouse at once: both are single again. While engaged,
// the couple buys its wedding (SELECT_WEDDING: the simple or the grand one, or the simple one upgraded,
// at the marriage config's prices) and sends its invitations (SEND_INVITATION: the first free, later
// ones for the wedding's invitation_cost), each answered with the couple's new state.
using System.Collections.Generic;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;
using MARRIAGE_STATE = UEPlayerDef.MARRIAGE_STATE;

namespace GameServer
{
	sealed partial class Role
	{
		/// <summary>The role's couple (it and its partner), or null while single.</summary>
		public CoupleMember Couple;
	}

	static class Marriage
	{
		/// <summary>The task that leads an engaged role to its wedding (marry_task_id of config 8157).</summary>
		const uint MarryTask = 20001;
		/// <summary>The wedding attire (SKIN_CONFIG 18604).</summary>
		const ushort Dress = 18604;
		/// <summary>SyncCoupleInfoToClient's reasons (UEPrtclMarry.COUPLE_HANDLE).</summary>
		const int Engage = 1, SelectWedding = 5, Marry = 7, Divorce = 10, ConfirmDivorce = 12, Mail = 13;
		/// <summary>The marriage config (UEDataUtil's fixed id) and its cost types (gold, bound diamonds, diamonds).</summary>
		const uint MarryConfig = 8157;
		const int Gold = 1, BindDiamond = 2, Diamond = 3;
		static long nextMarryId = 20000;

		/// <summary>The couples of the field's players, by player id.</summary>
		static readonly Dictionary<long, CoupleMember> couples = new Dictionary<long, CoupleMember>();

		static MARRIAGE_STATE State(CoupleMember c)
		{
			return c != null ? (MARRIAGE_STATE)c.marry_status : MARRIAGE_STATE.SINGLE;
		}

		[Command(UEGSCmdC2S.ENGAGED)]
		static void Engaged(Link link, OctetsStreamLE cmd)
		{
			long target = cmd.unmarshal_long();
			Role host = link.Role;
			GetEngagedResponse r = new GetEngagedResponse { requestor = host.Id, target = target };
			CoupleMember couple = null;
			lock (World.Lock)
			{
				Resident other = Presence.Find(target);
				CoupleMember theirs;
				couples.TryGetValue(target, out theirs);
				if (other == null || other.Tid != 0)
					r.retcode = (int)NET_ERROR.ERR_ENGAGE_NO_TARGET;
				else if (other.Gender == host.Gender)
					r.retcode = (int)NET_ERROR.ERR_ENGAGE_SAME_GENDER;
				else if (State(theirs) != MARRIAGE_STATE.SINGLE)
					r.retcode = (int)NET_ERROR.ERR_ENGAGE_TARGET_ENGAGED;
				else if (State(host.Couple) != MARRIAGE_STATE.SINGLE)
					r.retcode = (int)NET_ERROR.ERR_ENGAGE_NOT_SINGLE;
				else
				{
					bool hostIsHusband = host.Gender == 0;
					couple = new CoupleMember { marry_id = ++nextMarryId, marry_status = (sbyte)MARRIAGE_STATE.ENGAGEMENT, wedding_index = -1 };
					Partner(couple, hostIsHusband, host.Id, host.Name, host.Level, host.Prof, host.Gender);
					Partner(couple, !hostIsHusband, other.Id, other.Name, other.Level, other.Prof, other.Gender);
					host.Couple = couple;
					couples[other.Id] = couple;
				}
			}
			link.Send(r);
			if (couple == null)
			{
				link.Log("proposal to " + target + " refused: " + (NET_ERROR)r.retcode);
				return;
			}
			link.Log("the proposal is accepted: engaged");
			Sync(link, Engage);
			UETaskDef.UETask task;
			if (Tasks.templates.TryGetValue(MarryTask, out task))
				Tasks.Take(link, task);
			// the wedding attire (marry_dressId of config 8157), which the client asks the role to wear to
			// marry: given to the engaged role and worn
			host.Skins.Add(Dress);
			host.Skin = Dress;
			link.SendCommand(Replies.Command(UEGSCmdS2C.PLAYER_UNLOCK_SKIN).marshal(Dress).marshal(-1L));
			link.SendCommand(Replies.Command(UEGSCmdS2C.PLAYER_SWITCH_SKIN_RE).marshal(host.Id).marshal(Dress).marshal((byte)0));
		}

		static void Partner(CoupleMember c, bool husband, long id, string name, byte level, byte prof, byte gender)
		{
			if (husband)
			{
				c.husband = id;
				c.husband_name = Octets.wrap(name, "UNICODE");
				c.husband_level = level;
				c.husband_prof = prof;
				c.husband_gender = gender;
			}
			else
			{
				c.wife = id;
				c.wife_name = Octets.wrap(name, "UNICODE");
				c.wife_level = level;
				c.wife_prof = prof;
				c.wife_gender = gender;
			}
		}

		static void Sync(Link link, int handle)
		{
			link.Send(new SyncCoupleInfoToClient { roleid = link.Role.Id, member = link.Role.Couple, handle = handle });
		}

		[Command(UEGSCmdC2S.GET_MARRIED)]
		static void GetMarried(Link link, OctetsStreamLE cmd)
		{
			long spouse = cmd.unmarshal_long();
			GetMarriedResponse r = new GetMarriedResponse();
			lock (World.Lock)
			{
				CoupleMember c = link.Role.Couple;
				if (State(c) != MARRIAGE_STATE.ENGAGEMENT || (c.husband != spouse && c.wife != spouse))
					r.retcode = (int)NET_ERROR.ERR_ENGAGE_NOT_SINGLE;
				else
					c.marry_status = (sbyte)MARRIAGE_STATE.MARRIED;
			}
			link.Send(r);
			if (r.retcode != 0)
				return;
			link.Log("the spouse agrees: married");
			Sync(link, Marry);
		}

		[Protocol(LANRAREL.Divorce.PROTOCOL_TYPE)]
		static void DivorceAsked(Link link, LANRAREL.Divorce p)
		{
			Divorce_Re r = new Divorce_Re { roleid = link.Role.Id };
			lock (World.Lock)
			{
				CoupleMember c = link.Role.Couple;
				if (p.flag != 0 || State(c) != MARRIAGE_STATE.MARRIED)
					r.retcode = (int)NET_ERROR.ERR_ENGAGE_NOT_SINGLE;
				else
				{
					c.marry_status = (sbyte)MARRIAGE_STATE.INDIVORCE;
					c.divorce_sponser = link.Role.Id;
				}
			}
			link.Send(r);
			if (r.retcode != 0)
				return;
			Sync(link, Divorce);
			lock (World.Lock)
			{
				CoupleMember c = link.Role.Couple;
				c.marry_status = (sbyte)MARRIAGE_STATE.SINGLE;
				couples.Remove(c.husband == link.Role.Id ? c.wife : c.husband);
			}
			link.Log("the spouse agrees to the divorce: single");
			Sync(link, ConfirmDivorce);
			lock (World.Lock)
				link.Role.Couple = null;
		}

		/// <summary>
		/// The couple buys a wedding (from none: the chosen one at its cost) or upgrades the simple one to the grand
		/// one (at the grand one's upgrade price), paid by the engaged role; answered with the couple (reason 5).
		/// </summary>
		[Command(UEGSCmdC2S.SELECT_WEDDING)]
		static void SelectWeddingAsked(Link link, OctetsStreamLE cmd)
		{
			cmd.unmarshal_int();
			int from = cmd.unmarshal_int();
			int index = cmd.unmarshal_int();
			MARRIED_CONFIG config = AppData.Get<MARRIED_CONFIG>(MarryConfig);
			string refused = null;
			lock (World.Lock)
			{
				Role host = link.Role;
				CoupleMember c = host.Couple;
				if (State(c) != MARRIAGE_STATE.ENGAGEMENT || config == null || index < 0 || index >= config.weddings.Length || c.wedding_index != from || index <= from)
					refused = "not engaged, or that wedding is not to be bought";
				else
				{
					bool upgrade = from >= 0;
					int type = upgrade ? config.weddings[index].upgrade_type : config.weddings[index].cost_type;
					int cost = upgrade ? config.weddings[index].upgrade_num : config.weddings[index].cost_num;
					if (!Pay(link, type, cost))
						refused = "the role cannot pay " + cost;
					else
						c.wedding_index = index;
				}
			}
			if (refused != null)
			{
				link.Log("wedding " + index + " refused: " + refused);
				return;
			}
			link.Log("the couple has its wedding " + index);
			Sync(link, SelectWedding);
		}

		/// <summary>Takes the cost in gold, bound diamonds (then diamonds) or diamonds; false when the role has too little.</summary>
		static bool Pay(Link link, int type, int cost)
		{
			if (type == Gold)
				return Economy.PayMoney(link, cost);
			if (type == BindDiamond)
				return Economy.PayCash(link, cost);
			if (link.Role.Cash < cost)
				return false;
			link.Role.Cash -= cost;
			Economy.SendCash(link);
			return true;
		}

		/// <summary>
		/// The invitations (a WeddingInvitation inside the command, with the wedding's time): the sender's side is
		/// marked as sent at that time; a later sending costs the wedding's invitation_cost in diamonds, bound ones
		/// first. Answered with the couple (reason 13); the guests are the sender's friends.
		/// </summary>
		[Command(UEGSCmdC2S.SEND_INVITATION)]
		static void SendInvitation(Link link, OctetsStreamLE cmd)
		{
			bool first = cmd.unmarshal_byte() == 0;
			int index = cmd.unmarshal_byte();
			WeddingInvitation invitation = new WeddingInvitation();
			invitation.unmarshal(new OctetsStream(new Octets(cmd.unmarshal_bytes())));
			MARRIED_CONFIG config = AppData.Get<MARRIED_CONFIG>(MarryConfig);
			string refused = null;
			int guests = 0;
			lock (World.Lock)
			{
				Role host = link.Role;
				CoupleMember c = host.Couple;
				bool husband = c != null && c.husband == host.Id;
				if (State(c) != MARRIAGE_STATE.ENGAGEMENT || config == null || c.wedding_index != index || index < 0 || index >= config.weddings.Length)
					refused = "no wedding bought";
				else if ((husband ? c.husband_first : c.wife_first) == 0 != first)
					refused = first ? "sent already" : "never sent";
				else if (!first && !Economy.PayCash(link, config.weddings[index].invitation_cost))
					refused = "the role cannot pay " + config.weddings[index].invitation_cost;
				else
				{
					if (husband)
					{
						c.husband_first = 1;
						c.husband_time = invitation.time;
					}
					else
					{
						c.wife_first = 1;
						c.wife_time = invitation.time;
					}
					guests = host.Social().Friends.Count;
				}
			}
			if (refused != null)
			{
				link.Log("invitations refused: " + refused);
				return;
			}
			link.Log("the invitations go to " + guests + " friends, for " + invitation.time);
			Sync(link, Mail);
		}
	}
}
