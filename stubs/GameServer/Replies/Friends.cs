// Stand-in for the game's servers: friends, temporary friends, the blacklist and enemies, from the
// role's social state (Society). GetMailAndFriend lists the friends with the unread messages and
// the counts; adding a friend asks the other role, who answers (AddFriendResponse) when it is
// online, and both become friends of each other; an offline role gets the request when it comes
// back. A name the server does not know, or the role's own, is refused. Flowers are given for diamonds.
using System.Collections.Generic;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace GameServer
{
	static class Friends
	{
		[Protocol(LANRAREL.GetMailAndFriend.PROTOCOL_TYPE)]
		static void GetMailAndFriend(Link link, GetMailAndFriend p)
		{
			GetMailAndFriend_Re r = new GetMailAndFriend_Re();
			r.roleid = link.Role.Id;
			lock (World.Lock)
			{
				Role host = link.Role.Social();
				r.friend_ver = host.FriendVersion;
				r.temp_friend_count = host.TempFriends.Count;
				r.black_count = host.Blacklist.Count;
				r.unread_mail_count = host.UnreadMails();
				foreach (long id in host.Friends)
				{
					Role f = Society.Find(link, id);
					if (f != null)
						r.friends.Add(f.Friend(host));
				}
				foreach (long id in host.Unread)
				{
					List<MessageInfo> list;
					if (host.Messages.TryGetValue(id, out list))
						r.messages.Add(list[list.Count - 1]);
				}
			}
			link.Send(r);
		}

		[Protocol(LANRAREL.AddFriend.PROTOCOL_TYPE)]
		static void AddFriend(Link link, AddFriend p)
		{
			Role other;
			AddFriend_Re r = new AddFriend_Re();
			r.src_roleid = link.Role.Id;
			lock (World.Lock)
			{
				Role host = link.Role.Social();
				other = p.dst_roleid > 0 ? Society.Find(link, p.dst_roleid) : Society.FindByName(link, UEDataUtil.UnmarshalString(p.name));
				if (other == null || other == host)
				{
					r.retcode = (int)(other == null ? NET_ERROR.ERR_FRIEND_ROLE_NOT_FOUND : NET_ERROR.ERR_FRIEND_ADD_SELF);
					link.Send(r);
					return;
				}
				other.Social();
				// The other role is asked; it answers at once when it is online.
				if (!other.Online)
				{
					link.Log("friend request kept for " + other.Name + " (offline)");
					return;
				}
				link.Log(other.Name + " answers the friend request (AddFriendResponse)");
				MakeFriends(host, other);
				r.friendinfo = other.Friend(host);
			}
			link.Send(r);
			link.Send(Status(other, UENetDef.FRIEND_STATUS.FRIEND_ST_ADDEDBYRESPONDER));
		}

		/// <summary>The host accepts a role's friend request (FriendStatus ISADDREQUESTOR).</summary>
		[Protocol(LANRAREL.AddFriendResponse.PROTOCOL_TYPE)]
		static void AddFriendResponse(Link link, AddFriendResponse p)
		{
			AddFriend_Re r = new AddFriend_Re();
			r.src_roleid = link.Role.Id;
			lock (World.Lock)
			{
				Role other = Society.Find(link, p.dst_roleid);
				if (other == null)
				{
					r.retcode = (int)NET_ERROR.ERR_FRIEND_ROLE_NOT_FOUND;
					link.Send(r);
					return;
				}
				MakeFriends(link.Role.Social(), other.Social());
				r.friendinfo = other.Friend(link.Role);
			}
			link.Send(r);
		}

		static void MakeFriends(Role a, Role b)
		{
			if (!a.Friends.Contains(b.Id))
				a.Friends.Add(b.Id);
			if (!b.Friends.Contains(a.Id))
				b.Friends.Add(a.Id);
			a.TempFriends.Remove(b.Id);
			a.Blacklist.Remove(b.Id);
			a.FriendVersion++;
			b.FriendVersion++;
		}

		public static FriendStatus Status(Role who, UENetDef.FRIEND_STATUS status)
		{
			FriendStatus s = new FriendStatus();
			s.status = (int)status;
			s.roleid = who.Id;
			s.name = Octets.wrap(who.Name, "UNICODE");
			s.level = who.Level;
			s.prof = who.Prof;
			s.gender = who.Gender;
			return s;
		}

		/// <summary>What a flower costs in diamonds, and what the giver is given back in money for each (the special ids' record).</summary>
		const int FlowerCash = 1, FlowerMoney = 10;

		/// <summary>
		/// Flowers (SEND_FLOWERS) are paid in diamonds; the giver gets money back for each (SendFlowers_Re), and
		/// an online receiver returns one flower (RECEIVE_FLOWERS).
		/// </summary>
		[Command(UEGSCmdC2S.SEND_FLOWERS)]
		static void SendFlowers(Link link, OctetsStreamLE cmd)
		{
			long target = cmd.unmarshal_long();
			int num = cmd.unmarshal_int();
			Role to;
			SendFlowers_Re r = new SendFlowers_Re { send_flowers = num };
			lock (World.Lock)
			{
				Role host = link.Role;
				to = Society.Find(link, target);
				if (to == null || num <= 0 || host.Cash < num * FlowerCash)
				{
					r.retcode = (int)NET_ERROR.ERR_FRIEND_ROLE_NOT_FOUND;
					link.Send(r);
					return;
				}
				host.Cash -= num * FlowerCash;
				host.Money += num * FlowerMoney;
				to.Flowers += num;
				r.name = Octets.wrap(to.Name, "UNICODE");
				r.money = num * FlowerMoney;
				link.Log(host.Name + " gives " + to.Name + " " + num + " flowers");
			}
			link.SendCommand(Replies.Command(UEGSCmdS2C.HOST_CASH).marshal(link.Role.Cash));
			Items.SendMoney(link);
			link.Send(r);
			if (!to.Online)
				return;
			lock (World.Lock)
				link.Role.Flowers++;
			link.SendCommand(Replies.Name(Replies.Command(UEGSCmdS2C.RECEIVE_FLOWERS).marshal(to.Id), to.Name).marshal(1).marshal(link.Role.Flowers));
		}

		[Protocol(LANRAREL.DelFriend.PROTOCOL_TYPE)]
		static void DelFriend(Link link, DelFriend p)
		{
			lock (World.Lock)
			{
				Role host = link.Role.Social();
				host.Friends.Remove(p.dst_roleid);
				host.FriendVersion++;
			}
			link.Send(new DelFriend_Re { src_roleid = link.Role.Id, dst_roleid = p.dst_roleid });
		}

		[Protocol(LANRAREL.GetTempFriends.PROTOCOL_TYPE)]
		static void GetTempFriends(Link link, GetTempFriends p)
		{
			GetTempFriends_Re r = new GetTempFriends_Re();
			lock (World.Lock)
				foreach (long id in link.Role.Social().TempFriends)
				{
					Role t = Society.Find(link, id);
					if (t != null)
						r.value.Add(new TempFriendInfo { roleid = t.Id, name = Octets.wrap(t.Name, "UNICODE"), gender = t.Gender, prof = t.Prof, level = t.Level, blonline = (sbyte)(t.Online ? 1 : 0), line_id = t.Online ? World.DefaultLine : 0, world_tid = World.FieldMap, time = World.Now });
				}
			link.Send(r);
		}

		[Protocol(LANRAREL.DelTempFriend.PROTOCOL_TYPE)]
		static void DelTempFriend(Link link, DelTempFriend p)
		{
			lock (World.Lock)
				link.Role.Social().TempFriends.Remove(p.dst_roleid);
			link.Send(new DelTempFriend_Re { src_roleid = link.Role.Id, dst_roleid = p.dst_roleid });
		}

		[Protocol(LANRAREL.GetBlackList.PROTOCOL_TYPE)]
		static void GetBlackList(Link link, GetBlackList p)
		{
			GetBlackList_Re r = new GetBlackList_Re();
			lock (World.Lock)
				foreach (long id in link.Role.Social().Blacklist)
				{
					Role b = Society.Find(link, id);
					if (b != null)
						r.value.Add(Black(b));
				}
			link.Send(r);
		}

		static BlackInfo Black(Role b)
		{
			return new BlackInfo { roleid = b.Id, name = Octets.wrap(b.Name, "UNICODE"), gender = b.Gender, prof = b.Prof, level = b.Level, blonline = (sbyte)(b.Online ? 1 : 0) };
		}

		/// <summary>Blacklisting a friend ends the friendship.</summary>
		[Protocol(LANRAREL.AddToBlackList.PROTOCOL_TYPE)]
		static void AddToBlackList(Link link, AddToBlackList p)
		{
			AddToBlackList_Re r = new AddToBlackList_Re();
			lock (World.Lock)
			{
				Role host = link.Role.Social();
				Role b = Society.Find(link, p.dst_roleid);
				if (b == null)
					return;
				if (!host.Blacklist.Contains(b.Id))
					host.Blacklist.Add(b.Id);
				if (host.Friends.Remove(b.Id))
					host.FriendVersion++;
				host.TempFriends.Remove(b.Id);
				r.blackinfo = Black(b);
			}
			link.Send(r);
		}

		[Protocol(LANRAREL.DelFromBlackList.PROTOCOL_TYPE)]
		static void DelFromBlackList(Link link, DelFromBlackList p)
		{
			lock (World.Lock)
				link.Role.Social().Blacklist.Remove(p.dst_roleid);
			link.Send(new DelFromBlackList_Re());
		}

		[Protocol(LANRAREL.GetEnemyList.PROTOCOL_TYPE)]
		static void GetEnemyList(Link link, GetEnemyList p)
		{
			GetEnemyList_Re r = new GetEnemyList_Re();
			lock (World.Lock)
				foreach (long id in link.Role.Social().Enemies)
				{
					Role e = Society.Find(link, id);
					if (e != null)
						r.value.Add(new EnemyInfo { roleid = e.Id, name = Octets.wrap(e.Name, "UNICODE"), gender = e.Gender, prof = e.Prof, level = e.Level, blonline = (sbyte)(e.Online ? 1 : 0), world_tid = World.FieldMap, pktime = World.Now - 3600 });
				}
			link.Send(r);
		}
	}
}
