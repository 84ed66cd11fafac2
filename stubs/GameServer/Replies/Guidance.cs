// Stand-in for the game's servers: what reaching level 2 brings besides the level (Combat.GainExp):
// Aria's letter of congratulation (a mail, announced with AnnounceNewMail) and Bran's friend request
// (FriendStatus ISADDREQUESTOR), the two messages of the HUD's message center.
using LANRAREL;
using LANRAREL.Rpcdata;

namespace GameServer
{
	static class Guidance
	{
		/// <summary>After a level-up from before level 2 to level 2 or above.</summary>
		public static void LeveledUp(Link link, int from)
		{
			Role r = link.Role;
			if (from >= 2 || r.Level < 2)
				return;
			Mail m;
			lock (World.Lock)
				m = r.Social().Post(Society.Aria, 0, "Level 2!", "Well done, the wolves had it coming. Aria", 0, 0, 0);
			AnnounceNewMail a = new AnnounceNewMail { roleid = r.Id, unread_count = r.UnreadMails() };
			a.mail_ids.Add(m.header.id);
			link.Send(a);
			link.Send(Friends.Status(Society.Bran, UENetDef.FRIEND_STATUS.FRIEND_ST_ISADDREQUESTOR));
			link.Log("level 2: Aria's mail and Bran's friend request");
		}
	}
}
