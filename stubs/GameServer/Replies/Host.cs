// Stand-in for the game's servers: what the client asks for once its role is in the world
// (UEHostPlayer.InitFirst), answered with the role's state (friends, mail, leagues: Replies/Friends.cs,
// Mail.cs, League*.cs; charge awards: Replies/Welfare.cs);
// its settings (GetGameConfig) are what it last saved (SetGameConfig), none at first.
using LANRAREL;
using LANRAREL.Common;

namespace GameServer
{
	static class Host
	{
		[Protocol(LANRAREL.QueryNewNotify.PROTOCOL_TYPE)]
		static void QueryNewNotify(Link link, QueryNewNotify p)
		{
			link.Send(new QueryNewNotify_Re { flag = 0 });
		}

		[Protocol(LANRAREL.GetGameConfig.PROTOCOL_TYPE)]
		static void GetGameConfig(Link link, GetGameConfig p)
		{
			GetGameConfig_Re r = new GetGameConfig_Re();
			r.roleid = link.Role.Id;
			r.game_config = new OctetsStreamLE(new Octets(link.Role.GameConfig));
			link.Send(r);
		}

		[Protocol(LANRAREL.SetGameConfig.PROTOCOL_TYPE)]
		static void SetGameConfig(Link link, SetGameConfig p)
		{
			link.Role.GameConfig = p.game_config.getBytes();
			link.Send(new SetGameConfig_Re { roleid = link.Role.Id });
		}

		[Protocol(LANRAREL.GetAllMapOwnerLeague.PROTOCOL_TYPE)]
		static void GetAllMapOwnerLeague(Link link, GetAllMapOwnerLeague p)
		{
			link.Send(new GetAllMapOwnerLeague_Re { roleid = link.Role.Id });
		}

		/// <summary>Mail requests come inside the game-server command MAIL_OP (UEC2SCmd.CmdMailOp).</summary>
		[Command(UEGSCmdC2S.MAIL_OP)]
		static void MailOp(Link link, OctetsStreamLE cmd)
		{
			Replies.AnswerInner(link, cmd);
		}
	}
}
