// Stand-in for the game's game server: the role's titles and achievement points. The full data brings the
// titles it holds and the one it shows (TITLE_LIST: a new role holds the Wolf Hunter and the Warden of
// Greenwood, never running out, none shown) and its achievement points; choosing a title it holds, or none
// (SELECT_TITLE), is told back as PLAYER_CHANGE_TITLE; a title seen in the list is remembered (VIEW_TITLE).
using System.Collections.Generic;
using LANRAREL;
using LANRAREL.Common;

namespace GameServer
{
	sealed partial class Role
	{
		/// <summary>The titles the role holds (TITLE_PROP_CONFIG ids), those it has seen, and the one it shows (0: none).</summary>
		public readonly List<int> Titles = new List<int> { 18201, 18202 };
		public readonly HashSet<int> TitlesViewed = new HashSet<int>();
		public int CurTitle;
		public int AchievementPoints = 30;
	}

	static class Titles
	{
		public static void SendAll(Link link)
		{
			Role r = link.Role;
			OctetsStreamLE os = Replies.Command(UEGSCmdS2C.PLAYER_TITLE_LIST).marshal(r.CurTitle).marshal((uint)r.Titles.Count);
			foreach (int t in r.Titles)
				os.marshal(t).marshal(0L).marshal(r.TitlesViewed.Contains(t));	// title, timeout (0: never), seen
			link.SendCommand(os);
			link.SendCommand(Replies.Command(UEGSCmdS2C.PLAYER_ACHIEVEMENT_POINT).marshal(r.Id).marshal(r.AchievementPoints));
		}

		[Command(UEGSCmdC2S.SELECT_TITLE)]
		static void SelectTitle(Link link, OctetsStreamLE cmd)
		{
			byte op = cmd.unmarshal_byte();
			int title = cmd.unmarshal_int();
			Role r = link.Role;
			if (title != 0 && !r.Titles.Contains(title))
			{
				link.SendCommand(Replies.Command(UEGSCmdS2C.ERROR_MESSAGE).marshal((int)GS_ERROR.ERR_SELECT_TITLE).marshal((byte)0));
				return;
			}
			r.CurTitle = title;
			link.SendCommand(Replies.Command(UEGSCmdS2C.PLAYER_CHANGE_TITLE).marshal(r.Id).marshal(op).marshal(title));
		}

		[Command(UEGSCmdC2S.VIEW_TITLE)]
		static void ViewTitle(Link link, OctetsStreamLE cmd)
		{
			ushort count = cmd.unmarshal_ushort();
			for (int i = 0; i < count; i++)
				link.Role.TitlesViewed.Add(cmd.unmarshal_int());
		}
	}
}
