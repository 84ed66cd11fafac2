// Stand-in for the game's servers: their state, in memory only. Accounts are made at their first
// login; each holds its roles, which keep what later commands change (position, level, money,
// items). Everything is gone when the server stops.
using System;
using System.Collections.Generic;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace GameServer
{
	sealed class Account
	{
		public string Name;
		/// <summary>The account's proof for the server's challenge nonce (see Replies/Login.cs).</summary>
		public byte[] Proof;
		public readonly List<Role> Roles = new List<Role>();
	}

	/// <summary>One item in a role's packs: its template id, count and slot.</summary>
	sealed class Item
	{
		public int Tid;
		public int Count;
		public byte Pack;
		public short Slot;
	}

	sealed partial class Role
	{
		public long Id;
		public string Name;
		public byte Gender;
		public byte Prof;
		public byte Level = 1;
		public long Exp;
		public int CreateTime;
		/// <summary>When it was deleted (seconds), or 0; a deleted role stays listed with it.</summary>
		public int DeleteTime;
		public int LastLoginTime;
		public int WorldTid = World.FieldMap;
		public float X = World.FieldX, Y = World.FieldY, Z = World.FieldZ;
		public byte Dir;
		public long Money;
		/// <summary>The client's settings as it saved them (SetGameConfig).</summary>
		public byte[] GameConfig = new byte[0];
		public readonly List<Item> Items = new List<Item>();

		/// <summary>The role as the link server lists it (RoleList_Re, CreateRole_Re).</summary>
		public NetRoleInfo Info()
		{
			NetRoleInfo r = new NetRoleInfo();
			r.id = Id;
			r.name = Octets.wrap(Name, "UNICODE");
			r.create_time = CreateTime;
			r.rename_time = RenameTime;
			r.gender = Gender;
			r.prof = Prof;
			r.level = Level;
			r.status = (sbyte)(DeleteTime > 0 ? UELogin.RoleStatus.DELETING : UELogin.RoleStatus.DEFAULT);
			r.delete_time = DeleteTime;
			r.last_login_time = LastLoginTime;
			r.world_tid = WorldTid;
			r.posx = X;
			r.posy = Y;
			r.posz = Z;
			return r;
		}
	}

	static partial class World
	{
		/// <summary>The field map a new role starts on (its world id), and the place in it.</summary>
		public const int FieldMap = 1;
		public const float FieldX = 0f, FieldY = 0f, FieldZ = 0f;
		/// <summary>The cluster the link server announces (the first of the server list).</summary>
		public const int ClusterId = 101;
		/// <summary>The line a role enters on when it asks for none.</summary>
		public const int DefaultLine = 1;

		static readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
		static long nextRoleId = 1L << 52;
		public static readonly object Lock = new object();

		public static int Now
		{
			get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
		}

		/// <summary>The account of that name, or null.</summary>
		public static Account Find(string name)
		{
			Account a;
			return accounts.TryGetValue(name, out a) ? a : null;
		}

		public static Account CreateAccount(string name, byte[] proof)
		{
			Account a = new Account { Name = name, Proof = proof };
			accounts[name] = a;
			return a;
		}

		/// <summary>A new role for the account; the server names it after the account.</summary>
		public static Role CreateRole(Account a, byte prof, byte gender)
		{
			Role r = new Role { Id = ++nextRoleId, Name = a.Name + (a.Roles.Count + 1), Prof = prof, Gender = gender, CreateTime = Now };
			Skins.Default.TryGetValue(prof, out r.Skin);
			a.Roles.Add(r);
			return r;
		}
	}
}
