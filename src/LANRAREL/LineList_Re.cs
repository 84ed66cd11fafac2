/*
 * Protocol 13 is an empty acknowledgement: marshal and unmarshal leave the stream untouched, so
 * the message body is empty.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Acknowledges a LineList; it carries nothing.
	/// </summary>
	public class LineList_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 13;

		public LineList_Re() : base(13)
		{
		}

		public override object Clone()
		{
			return new LineList_Re();
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			return os;
		}

		/// <summary>
		/// Accepts sizes up to 64, and any negative size too.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 64;
		}
	}
}
