/*
 * Defines request type 2006, which carries only a roleid. marshal and unmarshal each move that
 * single long, and bodies are limited to 128 bytes.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
namespace LANRAREL
{
	public class GetSpreadInfo : Protocol
	{
		public const int PROTOCOL_TYPE = 2006;
		public long roleid;
		public GetSpreadInfo() : base(2006)
		{
			roleid = 0;
		}
		public override object Clone()
		{
			return new GetSpreadInfo
			{
				roleid = roleid
			};
		}
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			return os;
		}
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			return os;
		}
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 128;
		}
	}
}
