// Stand-in for the game's servers: chat. A public message goes back to the host (the world channel
// as WorldChat, the others as ChatMessage), and an online role near the host (Society), one it has not
// blacklisted, answers the host's first world message; a pack item linked goes with the message
// (LinkedItem). A private message is kept on both sides (Society.Message); an online role answers it,
// an offline one finds it when it comes back. GetMessage gives the messages with a role,
// GetNewMessage the unread ones, and GetPlayerBriefInfo the names of the roles the server knows.
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace GameServer
{
	sealed partial class Role
	{
		/// <summary>Whether the near roles have answered the role's world chat already.</summary>
		public bool Greeted;
	}

	static class Chat
	{
		[Protocol(LANRAREL.PublicChat.PROTOCOL_TYPE)]
		static void PublicChat(Link link, PublicChat p)
		{
			Role greeter = null;
			lock (World.Lock)
				if (p.channel == (byte)UENetDef.ChatChannel.WORLD && !link.Role.Greeted)
				{
					// the first near role the host has not blacklisted
					greeter = link.Role.Social().Blacklist.Contains(Society.Aria.Id) ? Society.Bran : Society.Aria;
					link.Role.Greeted = true;
				}
			Say(link, p.channel, link.Role, p.msg, p.emotion, LinkedItem(link.Role, p.data));
			if (greeter != null)
				Say(link, p.channel, greeter, Octets.wrap(greeter.Reply, "UNICODE"), 0, new Octets());
		}

		/// <summary>
		/// The item a message links, as the receivers get it (ChatEquipItemS2C: its template, expiry, state
		/// and data), from the pack slot the sender names (ChatEquipItemC2S); empty when it names none.
		/// </summary>
		static Octets LinkedItem(Role sender, Octets data)
		{
			if (data == null || data.size() == 0)
				return new Octets();
			OctetsStreamLE c2s = new OctetsStreamLE(data);
			short cmd = c2s.unmarshal_short();
			byte pack = c2s.unmarshal_byte();
			short slot = c2s.unmarshal_short();
			Item it;
			lock (World.Lock)
				it = sender.ItemAt(pack, slot);
			if (it == null)
				return new Octets();
			return new OctetsStreamLE().marshal(cmd).marshal(it.Tid).marshal(0).marshal(0u).marshal((ushort)0);
		}

		/// <summary>What a role says in a public channel, as the host's client gets it.</summary>
		static void Say(Link link, byte channel, Role who, Octets msg, byte emotion, Octets data)
		{
			if (channel == (byte)UENetDef.ChatChannel.WORLD)
			{
				WorldChat w = new WorldChat();
				w.channel = channel;
				w.emotion = emotion;
				w.roleid = who.Id;
				w.name = Octets.wrap(who.Name, "UNICODE");
				w.msg = msg;
				w.data = data;
				link.Send(w);
				return;
			}
			ChatMessage c = new ChatMessage();
			c.channel = channel;
			c.emotion = emotion;
			c.src_roleid = who.Id;
			c.msg = msg;
			c.data = data;
			link.Send(c);
		}

		[Protocol(LANRAREL.PrivateChat.PROTOCOL_TYPE)]
		static void PrivateChat(Link link, PrivateChat p)
		{
			Role other;
			lock (World.Lock)
			{
				other = Society.Find(link, p.dst_roleid);
				if (other == null)
					return;
				Society.Message(link.Role, other, UEDataUtil.UnmarshalString(p.msg), LinkedItem(link.Role, p.data));
				if (!other.Online || other.Reply == null)
					return;
				Society.Message(other, link.Role, other.Reply);
			}
			PrivateChat r = new PrivateChat();
			r.src_roleid = other.Id;
			r.src_name = Octets.wrap(other.Name, "UNICODE");
			r.dst_roleid = link.Role.Id;
			r.msg = Octets.wrap(other.Reply, "UNICODE");
			link.Send(r);
		}

		[Protocol(LANRAREL.GetMessage.PROTOCOL_TYPE)]
		static void GetMessage(Link link, GetMessage p)
		{
			GetMessage_Re r = new GetMessage_Re();
			r.roleid = link.Role.Id;
			r.opposite_roleid = p.opposite_roleid;
			lock (World.Lock)
			{
				System.Collections.Generic.List<MessageInfo> list;
				if (link.Role.Social().Messages.TryGetValue(p.opposite_roleid, out list))
					foreach (MessageInfo m in list)
						r.messages.Add(m);
				link.Role.Unread.Remove(p.opposite_roleid);
			}
			link.Send(r);
		}

		[Protocol(LANRAREL.GetNewMessage.PROTOCOL_TYPE)]
		static void GetNewMessage(Link link, GetNewMessage p)
		{
			GetNewMessage_Re r = new GetNewMessage_Re();
			r.roleid = link.Role.Id;
			r.opposite_roleid = p.opposite_roleid;
			lock (World.Lock)
			{
				System.Collections.Generic.List<MessageInfo> list;
				if (link.Role.Social().Unread.Remove(p.opposite_roleid) && link.Role.Messages.TryGetValue(p.opposite_roleid, out list))
					r.messages.Add(list[list.Count - 1]);
			}
			link.Send(r);
		}

		[Protocol(LANRAREL.GetPlayerBriefInfo.PROTOCOL_TYPE)]
		static void GetPlayerBriefInfo(Link link, GetPlayerBriefInfo p)
		{
			GetPlayerBriefInfo_Re r = new GetPlayerBriefInfo_Re();
			r.roleid = p.roleid;
			r.reason = p.reason;
			lock (World.Lock)
				foreach (object id in p.playerlist)
				{
					Role who = Society.Find(link, (long)id);
					if (who != null)
						r.playerlist.Add(new PlayerBriefInfo { roleid = who.Id, name = Octets.wrap(who.Name, "UNICODE"), gender = who.Gender, prof = who.Prof, level = who.Level });
				}
			link.Send(r);
		}
	}
}
