// Stand-in for the game's link server: keeping the link, leaving the world and changing line.
// PingCounter comes back as it was sent (the client measures its ping from it); KeepAlive gets no
// reply (the client's states accept none). The game-server command LOGOUT takes the role out of
// the world (PlayerLogout with the same logout type: 1 back to role selection, 0 out of the
// game). ReLogin moves the role to another line (PlayerChangeLine_Re), after which the client
// enters the world again; GetLineList lists the lines (the client acknowledges them).
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace GameServer
{
	static class Connection
	{
		const int Lines = 3;

		[Protocol(LANRAREL.PingCounter.PROTOCOL_TYPE, Quiet = true)]
		static void PingCounter(Link link, PingCounter p)
		{
			link.Send(p);
		}

		[Protocol(LANRAREL.KeepAlive.PROTOCOL_TYPE, Quiet = true)]
		static void KeepAlive(Link link, KeepAlive p)
		{
		}

		[Command(UEGSCmdC2S.LOGOUT)]
		static void Logout(Link link, OctetsStreamLE cmd)
		{
			ushort type = cmd.unmarshal_ushort();
			link.Role = null;
			link.Send(new PlayerLogout { result = type });
		}

		[Protocol(LANRAREL.ReLogin.PROTOCOL_TYPE)]
		static void ReLogin(Link link, ReLogin p)
		{
			PlayerChangeLine_Re r = new PlayerChangeLine_Re();
			lock (World.Lock)
			{
				Role role = Roles.Find(link, p.roleid);
				if (role == null || role != link.Role || p.line_id < 1 || p.line_id > Lines)
				{
					r.retcode = (int)NET_ERROR.ERR_NO_LINE_AVALIABLE;
				}
				else
				{
					link.Line = p.line_id;
					r.line_id = p.line_id;
					r.world_tid = role.WorldTid;
					r.world_pos = new UCoordinate { world_id = (uint)role.WorldTid, x = role.X, y = role.Y, z = role.Z };
				}
			}
			link.Send(r);
		}

		/// <summary>The client's acknowledgement of a line list: nothing to answer.</summary>
		[Protocol(LANRAREL.LineList_Re.PROTOCOL_TYPE)]
		static void LineListAcknowledged(Link link, LineList_Re p)
		{
		}

		[Protocol(LANRAREL.GetLineList.PROTOCOL_TYPE)]
		static void GetLineList(Link link, GetLineList p)
		{
			LineList r = new LineList();
			for (int i = 1; i <= Lines; i++)
				r.linelist.Add(new LineInfo { id = i, name = Octets.wrap(i.ToString(), "UNICODE"), load = i == link.Line ? 1 : 0 });
			link.Send(r);
		}
	}
}
