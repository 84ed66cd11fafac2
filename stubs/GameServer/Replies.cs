// Stand-in for the game's link and game servers: the table of what the server answers. A reply is
// a static method in any class of this program, marked with the message it answers:
//   [Protocol(RoleList.PROTOCOL_TYPE)] static void RoleList(Link link, RoleList p)
//   [Command(UEGSCmdC2S.GET_ALL_DATA)] static void GetAllData(Link link, OctetsStreamLE cmd)
// A command's stream is read from just after its id. Each area's replies live in their own file
// under Replies/; the table is gathered from the marks at start, so adding a file adds its replies.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using LANRAREL;
using LANRAREL.Common;

namespace GameServer
{
	/// <summary>Marks the reply to a link protocol (its type).</summary>
	[AttributeUsage(AttributeTargets.Method)]
	sealed class ProtocolAttribute : Attribute
	{
		public readonly int Type;
		/// <summary>Answered without a line printed (what the client sends every second).</summary>
		public bool Quiet { get; set; }
		public ProtocolAttribute(int type) { Type = type; }
	}

	/// <summary>Marks the reply to a game-server command from the client (its UEGSCmdC2S id).</summary>
	[AttributeUsage(AttributeTargets.Method)]
	sealed class CommandAttribute : Attribute
	{
		public readonly ushort Id;
		public CommandAttribute(ushort id) { Id = id; }
	}

	static class Replies
	{
		static readonly Dictionary<int, MethodInfo> protocols = new Dictionary<int, MethodInfo>();
		static readonly Dictionary<ushort, MethodInfo> commands = new Dictionary<ushort, MethodInfo>();
		static readonly Dictionary<ushort, string> commandNames = new Dictionary<ushort, string>();

		static Replies()
		{
			foreach (Type t in typeof(Replies).Assembly.GetTypes())
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					ProtocolAttribute p = m.GetCustomAttribute<ProtocolAttribute>();
					if (p != null)
						protocols.Add(p.Type, m);
					CommandAttribute c = m.GetCustomAttribute<CommandAttribute>();
					if (c != null)
						commands.Add(c.Id, m);
				}
			foreach (FieldInfo f in typeof(UEGSCmdC2S).GetFields(BindingFlags.Static | BindingFlags.Public))
				if (f.IsLiteral && f.FieldType == typeof(ushort) && !commandNames.ContainsKey((ushort)f.GetValue(null)))
					commandNames.Add((ushort)f.GetValue(null), f.Name);
		}

		/// <summary>A new game-server command to the client, its id written.</summary>
		public static OctetsStreamLE Command(int id)
		{
			return new OctetsStreamLE().marshal((ushort)id);
		}

		/// <summary>A name in a game-server command: its UTF-16 bytes, after their count.</summary>
		public static OctetsStreamLE Name(OctetsStreamLE os, string name)
		{
			byte[] bytes = System.Text.Encoding.Unicode.GetBytes(name ?? "");
			return os.marshal((uint)bytes.Length).marshal(bytes);
		}

		/// <summary>
		/// A protocol carried inside a game-server command (MAIL_OP, LEAGUE_OP, AUCTION_OP: the inner
		/// protocol's type, its length and its marshalled body), answered as if it had come alone.
		/// </summary>
		public static void AnswerInner(Link link, OctetsStreamLE cmd)
		{
			Protocol p = Protocol.Create((int)cmd.unmarshal_uint());
			int length = (int)cmd.unmarshal_uint();
			p.unmarshal(new OctetsStream(new Octets(cmd, cmd.position(), length)));
			Answer(link, p);
		}

		public static void Answer(Link link, Protocol p)
		{
			LineData data = p as LineData;
			if (data != null)
			{
				OctetsStreamLE cmd = new OctetsStreamLE(data.command_data);
				ushort id = cmd.unmarshal_ushort();
				string name;
				if (!commandNames.TryGetValue(id, out name))
					name = "command " + id;
				Call(link, commands, id, name, cmd);
				return;
			}
			Call(link, protocols, p.getProtocolType(), p.GetType().Name, p);
		}

		static void Call<K>(Link link, Dictionary<K, MethodInfo> table, K key, string name, object message)
		{
			MethodInfo reply;
			if (!table.TryGetValue(key, out reply))
			{
				link.Log(name + " (no reply)");
				return;
			}
			ProtocolAttribute p = reply.GetCustomAttribute<ProtocolAttribute>();
			if (p == null || !p.Quiet)
				link.Log(name);
			try
			{
				reply.Invoke(null, new object[] { link, message });
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}
}
