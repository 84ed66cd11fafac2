// Stand-in for the game's servers: the other roles the social jobs meet, and what the server keeps
// of a role's social life (friends, blacklist, enemies, temporary friends, the private messages
// with each role). Aria and Bran play near the host and are online; Cara and Dorn are offline. A
// role's social state is made the first time it is asked for: Aria and Cara are its friends, Dorn
// its enemy (he killed it once), Bran a temporary friend (they met in a dungeon), and Cara left it
// a message while it was away (and, Replies/Mail.cs, two mails). The other roles' ids are 20001-20004.
using System.Collections.Generic;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace GameServer
{
	sealed partial class Role
	{
		/// <summary>Whether the role is in the game (the other roles; a host is while linked).</summary>
		public bool Online;
		/// <summary>What an online role says back to whoever talks to it.</summary>
		public string Reply;
		public readonly List<long> Friends = new List<long>();
		public readonly List<long> Blacklist = new List<long>();
		public readonly List<long> Enemies = new List<long>();
		public readonly List<long> TempFriends = new List<long>();
		/// <summary>The private messages with each role, oldest first, as this role sees them.</summary>
		public readonly Dictionary<long, List<MessageInfo>> Messages = new Dictionary<long, List<MessageInfo>>();
		/// <summary>The roles whose messages this role has not read yet.</summary>
		public readonly HashSet<long> Unread = new HashSet<long>();
		/// <summary>The flowers the role has been given.</summary>
		public int Flowers;
		/// <summary>Raised each time the friend list changes, so the client reloads it.</summary>
		public int FriendVersion = 1;
		bool social;

		/// <summary>The role with its social state made (the first time).</summary>
		public Role Social()
		{
			if (social)
				return this;
			social = true;
			if (Id < Society.FirstId || Id > Society.LastId)
			{
				Online = true;
				Friends.Add(Society.Aria.Id);
				Friends.Add(Society.Cara.Id);
				Society.Aria.Friends.Add(Id);
				Society.Cara.Friends.Add(Id);
				Enemies.Add(Society.Dorn.Id);
				TempFriends.Add(Society.Bran.Id);
				Society.Message(Society.Cara, this, "Sorry I missed you. Write me when you are back!");
				MailBox.First(this);
			}
			return this;
		}

		public FriendInfo Friend(Role host)
		{
			FriendInfo f = new FriendInfo();
			f.roleid = Id;
			f.name = Octets.wrap(Name, "UNICODE");
			f.gender = Gender;
			f.prof = Prof;
			f.level = Level;
			f.line_id = Online ? World.DefaultLine : 0;
			f.blonline = (sbyte)(Online ? 1 : 0);
			f.bltwoway = (sbyte)(Friends.Contains(host.Id) ? 1 : 0);
			return f;
		}
	}

	static class Society
	{
		public const long FirstId = 20001, LastId = 20004;

		public static readonly Role Aria = Other(20001, "Aria", 1, 1, 32, true, "Hi there! Good to see you.");
		public static readonly Role Bran = Other(20002, "Bran", 0, 3, 28, true, "Hey! Off to the dungeon soon.");
		public static readonly Role Cara = Other(20003, "Cara", 1, 3, 30, false, null);
		public static readonly Role Dorn = Other(20004, "Dorn", 0, 1, 35, false, null);
		static readonly Role[] others = { Aria, Bran, Cara, Dorn };

		static Role Other(long id, string name, byte gender, byte prof, byte level, bool online, string reply)
		{
			return new Role { Id = id, Name = name, Gender = gender, Prof = prof, Level = level, Online = online, Reply = reply };
		}

		/// <summary>The other role, or the role of the host's account, with that id; null for none.</summary>
		public static Role Find(Link link, long id)
		{
			foreach (Role r in others)
				if (r.Id == id)
					return r;
			if (link.Account != null)
				foreach (Role r in link.Account.Roles)
					if (r.Id == id)
						return r;
			return null;
		}

		public static Role FindByName(Link link, string name)
		{
			foreach (Role r in others)
				if (r.Name == name)
					return r;
			if (link.Account != null)
				foreach (Role r in link.Account.Roles)
					if (r.Name == name)
						return r;
			return null;
		}

		/// <summary>A private message from one role to another, kept on both sides; unread by the receiver.</summary>
		public static void Message(Role from, Role to, string text, Octets data = null)
		{
			Keep(from, to.Id, (byte)MsgOrientation.OUT, text, data);
			Keep(to, from.Id, (byte)MsgOrientation.IN, text, data);
			to.Unread.Add(from.Id);
		}

		static void Keep(Role owner, long other, byte orientation, string text, Octets data)
		{
			List<MessageInfo> list;
			if (!owner.Messages.TryGetValue(other, out list))
				owner.Messages[other] = list = new List<MessageInfo>();
			MessageInfo m = new MessageInfo();
			m.timestamp = World.Now;
			m.roleid = other;
			m.orientation = orientation;
			m.msg = Octets.wrap(text, "UNICODE");
			m.data = data != null ? data : new Octets();
			list.Add(m);
		}
	}
}
