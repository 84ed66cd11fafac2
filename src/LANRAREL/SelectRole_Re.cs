/*
 * Carries the reply to a role selection as protocol type 9: a result, the line, a world template
 * id and a start position. The fields are serialized in declaration order.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Reply to SelectRole: the line the role was placed on and the world and position it starts in.
	/// </summary>
	public class SelectRole_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 9;
		public int result;
		public int line_id;
		public int world_tid;
		public float x;
		public float y;
		public float z;

		/// <summary>
		/// The value passed to base repeats PROTOCOL_TYPE, and the two must stay equal.
		/// </summary>
		public SelectRole_Re() : base(9)
		{
			result = 0;
			line_id = 0;
			world_tid = 0;
			x = 0f;
			y = 0f;
			z = 0f;
		}

		public override object Clone()
		{
			return new SelectRole_Re()
			{
				result = result,
				line_id = line_id,
				world_tid = world_tid,
				x = x,
				y = y,
				z = z
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(result);
			os.marshal(line_id);
			os.marshal(world_tid);
			os.marshal(x);
			os.marshal(y);
			os.marshal(z);
			return os;
		}

		/// <summary>
		/// Reads in exactly the order marshal writes: three ints, then the three floats of the
		/// position.
		/// </summary>
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref result);
			os.unmarshal(ref line_id);
			os.unmarshal(ref world_tid);
			os.unmarshal(ref x);
			os.unmarshal(ref y);
			os.unmarshal(ref z);
			return os;
		}

		/// <summary>
		/// Returns true for any negative size and for sizes up to 1024. For example, 1025 gives
		/// false.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 1024;
		}
	}
}
