/*
 * Defines request type 865, which carries roleid followed by uclient_sid. marshal and unmarshal
 * use that same two-step order, and encoded bodies are allowed up to 512 bytes.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
namespace LANRAREL
{
	public class GetPvpladderRecord : Protocol
	{
		public const int PROTOCOL_TYPE = 865;
		public long roleid;
		public uint uclient_sid;
		/// <summary>
		/// The base constructor gets 865, which must stay equal to PROTOCOL_TYPE.
		/// </summary>
		public GetPvpladderRecord() : base(865)
		{
			roleid = 0;
			uclient_sid = 0;
		}
		public override object Clone()
		{
			return new GetPvpladderRecord
			{
				roleid = roleid,
				uclient_sid = uclient_sid
			};
		}
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(uclient_sid);
			return os;
		}
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			return os;
		}
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 512;
		}
	}
}
