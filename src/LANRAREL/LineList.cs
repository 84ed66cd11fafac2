using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
	/// <summary>
	/// The server's list of lines (channels), pushed at login and in game; acknowledged with LineList_Re.
	/// </summary>
	public class LineList : Protocol
	{
		public const int PROTOCOL_TYPE = 12;
		public RpcDataVector<LineInfo> linelist;

		public LineList() : base(12)
		{
			linelist = new RpcDataVector<LineInfo>();
		}

		public override object Clone()
		{
			return new LineList()
			{
				linelist = (RpcDataVector<LineInfo>)linelist.Clone()
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(linelist);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(linelist);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 65536;
		}
	}
}
