// Stand-in for the game's servers: mail (the requests come inside MAIL_OP, Replies/Host.cs). A role's
// mailbox is made with its social state: Cara's letter with an item attached, and a system mail of
// the post office (system mail config 20001) with money attached. Reading a mail marks it read,
// taking its attachment moves it to the role and deletes the mail; a mail sent to an online role is
// answered by a letter, one sent to an offline role brings the post office's notice (system mail
// config 20002), announced with AnnounceNewMail. A receiver the server does not know is refused.
using System.Collections.Generic;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace GameServer
{
	sealed partial class Role
	{
		public readonly List<Mail> Mails = new List<Mail>();
		ushort nextMail;

		public int UnreadMails()
		{
			int n = 0;
			foreach (Mail m in Social().Mails)
				if ((m.header.attribute & MAIL_ATTRIBUTE.UNREAD) != 0)
					n++;
			return n;
		}

		public Mail FindMail(ushort id)
		{
			return Social().Mails.Find(m => m.header.id == id);
		}

		/// <summary>A new unread mail in the role's box: from a role (sender), or a system mail (its config id).</summary>
		public Mail Post(Role sender, uint systemMail, string title, string text, long money, int itemTid, int itemCount)
		{
			Mail m = new Mail();
			m.header.id = ++nextMail;
			m.header.sender = sender != null ? sender.Id : systemMail;
			m.header.sender_type = (byte)(sender != null ? UEMailMan.MAIL_SENDER_TYPE.PLAYER : UEMailMan.MAIL_SENDER_TYPE.SYS);
			m.header.sender_name = Octets.wrap(sender != null ? sender.Name : "", "UNICODE");
			m.header.receiver = Id;
			m.header.title = Octets.wrap(title, "UNICODE");
			m.header.send_time = World.Now;
			m.header.attribute = MAIL_ATTRIBUTE.UNREAD;
			m.context = Octets.wrap(text, "UNICODE");
			if (money > 0)
			{
				m.attach_money = money;
				m.header.attribute |= MAIL_ATTRIBUTE.ATTACH_MONEY;
			}
			if (itemCount > 0)
			{
				m.attach_objs.Add(new RoleItem { id = itemTid, total_count = itemCount, max_count = itemCount, data = new Octets() });
				m.header.attribute |= MAIL_ATTRIBUTE.ATTACH_OBJ;
			}
			Mails.Add(m);
			return m;
		}
	}

	static class MailBox
	{
		/// <summary>The post office's mails (system mail configs): a welcome, and a mail kept for an offline receiver.</summary>
		public const uint Welcome = 20001, Kept = 20002;
		/// <summary>The item Cara sends (the Healing Potion, essence 21001 of the app package).</summary>
		public const int CaraGift = 21001;

		/// <summary>The mails a role finds in its box at first (Role.Social).</summary>
		public static void First(Role r)
		{
			r.Post(Society.Cara, 0, "For the road", "Take these potions, you will need them. Cara", 0, CaraGift, 3);
			r.Post(null, Welcome, "", "", 500, 0, 0);
		}

		[Protocol(LANRAREL.GetMailList.PROTOCOL_TYPE)]
		static void GetMailList(Link link, GetMailList p)
		{
			GetMailList_Re r = new GetMailList_Re { roleid = link.Role.Id };
			lock (World.Lock)
				foreach (Mail m in link.Role.Social().Mails)
					r.mail_list.Add(m.header);
			link.Send(r);
		}

		[Protocol(LANRAREL.GetMail.PROTOCOL_TYPE)]
		static void GetMail(Link link, GetMail p)
		{
			GetMail_Re r = new GetMail_Re { roleid = link.Role.Id };
			lock (World.Lock)
			{
				Mail m = link.Role.FindMail(p.mail_id);
				if (m == null)
					return;
				m.header.attribute &= (byte)~MAIL_ATTRIBUTE.UNREAD;
				r.mail = m;
			}
			link.Send(r);
		}

		[Protocol(LANRAREL.GetMailAttach.PROTOCOL_TYPE)]
		static void GetMailAttach(Link link, GetMailAttach p)
		{
			GetMailAttach_Re r = new GetMailAttach_Re { mail_id = p.mail_id };
			lock (World.Lock)
			{
				Role host = link.Role;
				Mail m = host.FindMail(p.mail_id);
				if (m == null)
					return;
				host.Money += m.attach_money;
				foreach (RoleItem it in m.attach_objs)
					host.AddItem(Items.NormalPack, it.id, it.total_count);
				host.Mails.Remove(m);
				link.Log("attachment taken: " + m.attach_money + " money, " + m.attach_objs.Count + " item(s)");
			}
			Items.SendMoney(link);
			Items.SendPack(link, Items.NormalPack);
			link.Send(r);
		}

		[Protocol(LANRAREL.DeleteMail.PROTOCOL_TYPE)]
		static void DeleteMail(Link link, DeleteMail p)
		{
			lock (World.Lock)
			{
				Mail m = link.Role.FindMail(p.mail_id);
				if (m != null)
					link.Role.Mails.Remove(m);
			}
			link.Send(new DeleteMail_Re { roleid = link.Role.Id, mail_id = p.mail_id });
		}

		[Protocol(LANRAREL.PlayerSendMail.PROTOCOL_TYPE)]
		static void PlayerSendMail(Link link, PlayerSendMail p)
		{
			PlayerSendMail_Re r = new PlayerSendMail_Re { receiver = p.receiver, attach_obj_pos = p.attach_obj_pos, attach_obj_num = p.attach_obj_num };
			Mail answer = null;
			lock (World.Lock)
			{
				Role host = link.Role.Social();
				Role to = p.receiver > 0 ? Society.Find(link, p.receiver) : Society.FindByName(link, UEDataUtil.UnmarshalString(p.receiver_name));
				if (to == null || to == host)
				{
					r.retcode = (int)NET_ERROR.ERR_MAIL_RECEIVER_NOT_FOUND;
					link.Send(r);
					return;
				}
				r.receiver = to.Id;
				to.Social().Post(host, 0, UEDataUtil.UnmarshalString(p.title), UEDataUtil.UnmarshalString(p.context), 0, 0, 0);
				link.Log("mail delivered to " + to.Name);
				// An answer keeps the title of the letter it answers.
				if (to.Online && to.Reply != null)
					answer = host.Post(to, 0, UEDataUtil.UnmarshalString(p.title), to.Reply, 0, 0, 0);
				else
					answer = host.Post(null, Kept, "", "", 0, 0, 0);
			}
			link.Send(r);
			AnnounceNewMail a = new AnnounceNewMail { roleid = link.Role.Id, unread_count = link.Role.UnreadMails() };
			a.mail_ids.Add((ushort)(answer.header.sender_type == (byte)UEMailMan.MAIL_SENDER_TYPE.SYS ? answer.header.sender : answer.header.id));
			link.Send(a);
		}
	}
}
