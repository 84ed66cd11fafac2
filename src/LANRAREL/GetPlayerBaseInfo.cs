/*
 * Defines request type 129, which sends roleid, uclient_sid and a LongVector playerlist in that
 * order. unmarshal fills the same fields in the same order, and bodies are limited to 2048 bytes.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
namespace LANRAREL
{
	public class GetPlayerBaseInfo : Protocol
	{
		public const int PROTOCOL_TYPE = 129;
		public long roleid;
		public uint uclient_sid;
		public LongVector playerlist;
		public GetPlayerBaseInfo() : base(129)
		{
			roleid = 0;
			uclient_sid = 0;
			// playerlist is created empty, so a request with no ids still marshals.
			playerlist = new LongVector();
		}
		/// <summary>
		/// playerlist is replaced by its own Clone, so later edits to the copy's list do not go
		/// through the source's instance.
		/// </summary>
		public override object Clone()
		{
			return new GetPlayerBaseInfo
			{
				roleid = roleid,
				uclient_sid = uclient_sid,
				playerlist = (LongVector)playerlist.Clone()
			};
		}
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(playerlist);
			return os;
		}
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(playerlist);
			return os;
		}
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 2048;
		}
	}
}
