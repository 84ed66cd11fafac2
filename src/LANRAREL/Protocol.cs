using System;
using System.Collections.Generic;
using LANRAREL.Common;
using LANRAREL.IO;

namespace LANRAREL
{
	/// <summary>
	/// A link or delivery message. On the wire it is compact_uint32(type), compact_uint32(size) and
	/// the size bytes of the body the subclass marshals. Each type id has one registered prototype
	/// (ProtocolList), which Decode clones to read an incoming message.
	/// </summary>
	public abstract class Protocol : Marshal, ICloneable
	{
		private static readonly Dictionary<int, Protocol> map = new Dictionary<int, Protocol>();

		public int type;
		/// <summary>
		/// Seconds the decoded message waited before Task.run processed it.
		/// </summary>
		public long time_wait;

		protected Protocol ()
		{
		}

		protected Protocol (int type)
		{
			this.type = type;
		}

		public int getProtocolType ()
		{
			return type;
		}

		public abstract object Clone ();
		public abstract OctetsStream marshal (OctetsStream os);
		public abstract OctetsStream unmarshal (OctetsStream os);

		/// <summary>
		/// Whether a body (or, when sending, an encoded message) of this size is acceptable.
		/// </summary>
		internal abstract bool SizePolicy (int size);

		/// <summary>
		/// Runs on the task thread: hands the protocol to its manager.
		/// </summary>
		public virtual void Process (Manager m, Session s)
		{
			m.OnRecvProtocol (s, this);
		}

		public void Encode (OctetsStream os)
		{
			os.compact_uint32 ((uint)type).marshal (new OctetsStream ().marshal (this));
		}

		/// <summary>
		/// A later registration of the same type replaces the earlier one, since
		/// ProtocolList.RegisterProtocols runs again on every connect.
		/// </summary>
		public static void Register (int type, Protocol prototype)
		{
			lock (map)
				map[type] = prototype;
		}

		public static Protocol Create (int type)
		{
			Protocol prototype;
			lock (map)
				map.TryGetValue (type, out prototype);
			return prototype == null ? null : (Protocol)prototype.Clone ();
		}

		/// <summary>
		/// Reads the next whole message from the session's input stream. Returns null while the
		/// stream holds no whole message (the bytes stay for the next call). Throws
		/// ProtocolException for a type the session's state refuses, an unknown type, a size the
		/// protocol refuses, or a body that does not unmarshal.
		/// </summary>
		public static Protocol Decode (LANRAREL.IO.Stream ism)
		{
			if (ism.eos ())
				return null;
			Protocol protocol = null;
			LANRAREL.IO.Stream data = null;
			int type = 0;
			try
			{
				if (ism.check_policy)
				{
					ism.Begin ();
					type = (int)ism.uncompact_uint32 ();
					int size = (int)ism.uncompact_uint32 ();
					ism.Rollback ();
					if (!ism.session.StatePolicy (type))
						throw new ProtocolException ("protocol " + type + " refused in this state");
					Protocol prototype;
					lock (map)
						map.TryGetValue (type, out prototype);
					if (prototype == null)
						throw new ProtocolException ("protocol " + type + " not registered");
					if (size < 0 || !prototype.SizePolicy (size))
						throw new ProtocolException ("protocol " + type + " size " + size + " refused");
					ism.check_policy = false;
					ism.checked_size = size;
				}
				data = new LANRAREL.IO.Stream (ism.session, ism.checked_size);
				ism.Begin ();
				type = (int)ism.uncompact_uint32 ();
				ism.unmarshal (data);
				ism.Commit ();
				ism.check_policy = true;
				protocol = Create (type);
			}
			catch (MarshalException)
			{
				// Not all of the message has arrived yet.
				ism.Rollback ();
				return null;
			}
			try
			{
				protocol.unmarshal (data);
			}
			catch (MarshalException)
			{
				throw new ProtocolException ("protocol " + type + " body does not unmarshal");
			}
			return protocol;
		}

		/// <summary>
		/// Opens the TCP connection to the manager's HostName and Port. The returned ActiveIO tells
		/// whether a session came up.
		/// </summary>
		public static ActiveIO Client (Manager manager)
		{
			return ActiveIO.Open (new Session (manager));
		}

		/// <summary>
		/// Game-server command ids of the instance messages (UEGSCmdS2C numbering), registered
		/// with UEGSCmdHandler.
		/// </summary>
		public enum PROTOCOL_INSTANCE
		{
			S2C_INST_CREATE_RESULT = 100,
			S2C_INST_CREATE_ASK = 101,
			S2C_INST_CREATE_NOTIFY = 102,
			S2C_INST_ENTER_RESULT = 103,
			S2C_INSTANCE_LEAVE_TIME_NOTIFY = 104,
			S2C_INSTANCE_AWARD = 105,
			S2C_INSTANCE_ENTER_FIRSTTIME = 106,
			S2C_PLAYER_INSTANCE_INFO = 107,
			S2C_INSTANCE_GRADE = 108,
			S2C_PLAYER_INSTANCE_GRADS = 109,
			S2C_PLAYER_INSTANCE_TIMES = 110,
			S2C_INSTANCE_WIPEOUT_RE = 111,
			S2C_INSTANCE_BATTLE_INFO = 166,
			S2C_PVP_INSTANCE_AWARD = 241,
		}

		/// <summary>
		/// Game-server command ids of the arena, battle and chaos war messages (UEGSCmdS2C
		/// numbering).
		/// </summary>
		public enum PROTOCOL_DUNGEON
		{
			S2C_ARENA_START = 155,
			S2C_ARENA_RESULT = 156,
			S2C_ARENA_INFO = 162,
			S2C_BATTLE_BREIF_INFO = 174,
			S2C_BATTLE_START = 175,
			S2C_BATTLE_RESULT = 176,
			S2C_CHAOS_WAR_START = 180,
			S2C_CHAOS_WAR_RESULT = 181,
			S2C_CHAOS_WAR_KILL_INFO = 184,
			S2C_ARENA_KILL_INFO = 189,
			S2C_BATTLE_KILL_INFO = 190,
		}

		public class GProtoDef
		{
			/// <summary>
			/// Bits of a league's status as the player sees it.
			/// </summary>
			public enum group_status
			{
				GS_JGROUP = 0x1,	// the player has applied to join this league
			}
		}
	}
}
