/*
 * Asks to join a matchmaking queue, alone or with team_id. marshal writes the five fields in
 * declaration order and unmarshal reads them in the same order, which fixes the wire layout.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Registers the player (or the team the player leads) in a matchmaking queue.
	/// </summary>
	public class PlatformRegister : Protocol
	{
		public const int PROTOCOL_TYPE = 701;
		public long roleid;
		public long team_id;
		public int tid;
		public int platform_type;
		public sbyte random_register;

		public PlatformRegister() : base(701)
		{
			roleid = 0L;
			team_id = 0L;
			tid = 0;
			platform_type = 0;
			random_register = 0;
		}

		/// <summary>
		/// Copies every field, because Create returns this copy in place of the registered
		/// instance.
		/// </summary>
		public override object Clone()
		{
			return new PlatformRegister()
			{
				roleid = roleid,
				team_id = team_id,
				tid = tid,
				platform_type = platform_type,
				random_register = random_register
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(team_id);
			os.marshal(tid);
			os.marshal(platform_type);
			os.marshal(random_register);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref team_id);
			os.unmarshal(ref tid);
			os.unmarshal(ref platform_type);
			os.unmarshal(ref random_register);
			return os;
		}

		/// <summary>
		/// Decode refuses negative sizes before it asks this, so the bound that applies to a
		/// received body is 1024 bytes.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 1024;
		}
	}
}
