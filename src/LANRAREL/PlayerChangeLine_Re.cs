/*
 * Result of a line change: three ints, then world_pos, a UCoordinate from Rpcdata that marshals
 * itself. unmarshal fills the coordinate the constructor created, so that allocation and the Clone
 * of world_pos are both needed.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
	/// <summary>
	/// Result of a line change: the new line and the world and position the role goes to.
	/// </summary>
	public class PlayerChangeLine_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 141;
		public int retcode;
		public int line_id;
		public int world_tid;
		public UCoordinate world_pos;

		public PlayerChangeLine_Re() : base(141)
		{
			retcode = 0;
			line_id = 0;
			world_tid = 0;
			world_pos = new UCoordinate();
		}

		public override object Clone()
		{
			return new PlayerChangeLine_Re()
			{
				retcode = retcode,
				line_id = line_id,
				world_tid = world_tid,
				world_pos = (UCoordinate)world_pos.Clone()
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(line_id);
			os.marshal(world_tid);
			os.marshal(world_pos);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref line_id);
			os.unmarshal(ref world_tid);
			os.unmarshal(world_pos);
			return os;
		}

		/// <summary>
		/// Decode refuses negative sizes first, so a received body may take up to 1024 bytes.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 1024;
		}
	}
}
