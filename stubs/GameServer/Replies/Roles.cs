// Stand-in for the game's link server: the account's roles. RoleList pages them one a reply (the
// client echoes each handle; handle -1 ends the list), CreateRole makes one (named by the server),
// DeleteRole marks one with its delete time and UndoDeleteRole clears it, SelectRole puts the
// role on a line and tells the client the world and place it enters.
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace GameServer
{
	static class Roles
	{
		[Protocol(LANRAREL.RoleList.PROTOCOL_TYPE)]
		static void RoleList(Link link, RoleList p)
		{
			int index = p.handle < 0 ? 0 : p.handle + 1;
			RoleList_Re r = new RoleList_Re();
			r.result = 0;
			r.accountid = new Octets(link.Account.Name);
			lock (World.Lock)
			{
				if (index < link.Account.Roles.Count)
				{
					r.handle = index;
					r.roleinfo = link.Account.Roles[index].Info();
				}
				else
				{
					r.handle = -1;
					r.roleinfo = new NetRoleInfo();
				}
			}
			link.Send(r);
		}

		[Protocol(LANRAREL.CreateRole.PROTOCOL_TYPE)]
		static void CreateRole(Link link, CreateRole p)
		{
			CreateRole_Re r = new CreateRole_Re();
			lock (World.Lock)
			{
				Role role = World.CreateRole(link.Account, p.roleinfo.prof, p.roleinfo.gender);
				r.roleid = role.Id;
				r.roleinfo = role.Info();
				link.Log("created role " + role.Name + " (" + role.Id + ")");
			}
			link.Send(r);
		}

		[Protocol(LANRAREL.DeleteRole.PROTOCOL_TYPE)]
		static void DeleteRole(Link link, DeleteRole p)
		{
			DeleteRole_Re r = new DeleteRole_Re();
			r.roleid = p.roleid;
			lock (World.Lock)
			{
				Role role = Find(link, p.roleid);
				if (role == null)
					r.result = (int)NET_ERROR.ERR_ROLE_FORBID;
				else
					role.DeleteTime = World.Now;
			}
			link.Send(r);
		}

		[Protocol(LANRAREL.UndoDeleteRole.PROTOCOL_TYPE)]
		static void UndoDeleteRole(Link link, UndoDeleteRole p)
		{
			UndoDeleteRole_Re r = new UndoDeleteRole_Re();
			r.roleid = p.roleid;
			lock (World.Lock)
			{
				Role role = Find(link, p.roleid);
				if (role == null)
					r.result = (int)NET_ERROR.ERR_ROLE_FORBID;
				else
					role.DeleteTime = 0;
			}
			link.Send(r);
		}

		[Protocol(LANRAREL.SelectRole.PROTOCOL_TYPE)]
		static void SelectRole(Link link, SelectRole p)
		{
			SelectRole_Re r = new SelectRole_Re();
			lock (World.Lock)
			{
				Role role = Find(link, p.roleid);
				if (role == null || role.DeleteTime > 0)
				{
					r.result = (int)NET_ERROR.ERR_ROLE_FORBID;
				}
				else
				{
					link.Role = role;
					link.Line = p.line_id > 0 ? p.line_id : World.DefaultLine;
					role.LastLoginTime = World.Now;
					r.line_id = link.Line;
					r.world_tid = role.WorldTid;
					r.x = role.X;
					r.y = role.Y;
					r.z = role.Z;
					link.Log("selected role " + role.Name + " (" + role.Id + ") on line " + link.Line);
				}
			}
			link.Send(r);
		}

		/// <summary>The account's role of that id, or null.</summary>
		public static Role Find(Link link, long id)
		{
			return link.Account.Roles.Find(r => r.Id == id);
		}
	}
}
