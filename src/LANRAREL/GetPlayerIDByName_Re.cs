using LANRAREL.Common;
using LANRAREL.Rpcdata;
namespace LANRAREL
{
	/// <summary>
	/// Defines reply type 137. It writes retcode, uclient_sid, rolename, roleid and reason. Unlike
	/// most replies here, uclient_sid comes second, before the variable-length rolename. unmarshal
	/// mirrors this exact order, and bodies over 128 bytes are refused.
	/// </summary>
	public class GetPlayerIDByName_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 137;
		public int retcode;
		public uint uclient_sid;
		public Octets rolename;
		public long roleid;
		public int reason;
		/// <summary>
		/// rolename is built here because unmarshal passes the existing instance rather than
		/// assigning a new one.
		/// </summary>
		public GetPlayerIDByName_Re() : base(137)
		{
			retcode = 0;
			uclient_sid = 0;
			rolename = new Octets();
			roleid = 0;
			reason = 0;
		}
		/// <summary>
		/// rolename is copied through its own Clone, while the scalar fields are copied by value.
		/// </summary>
		public override object Clone()
		{
			return new GetPlayerIDByName_Re
			{
				retcode = retcode,
				uclient_sid = uclient_sid,
				rolename = (Octets)rolename.Clone(),
				roleid = roleid,
				reason = reason
			};
		}
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(uclient_sid);
			os.marshal(rolename);
			os.marshal(roleid);
			os.marshal(reason);
			return os;
		}
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(rolename);
			os.unmarshal(ref roleid);
			os.unmarshal(ref reason);
			return os;
		}
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 128;
		}
	}
}
