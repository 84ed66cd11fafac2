/*
 * Message type 833 carries roleid, a vector of AccountClusterInfo entries and uclient_sid. It
 * writes and reads them in that order, with the vector between the two scalars. Clone calls the
 * vector's Clone for accounts and copies roleid and uclient_sid.
 */
using System;

namespace LANRAREL
{
    public class GetClusterRoleList : Protocol
	{
		public const int PROTOCOL_TYPE = 833;


		public long roleid;

		public LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.AccountClusterInfo> accounts;
		public uint uclient_sid;

		public GetClusterRoleList() : base(833)
		{
			roleid = 0;
			accounts = new LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.AccountClusterInfo>();
			uclient_sid = 0;
		}

		public override object Clone()
		{
			return new GetClusterRoleList()
{
				roleid = roleid,
				accounts = (LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.AccountClusterInfo>)accounts.Clone(),
				uclient_sid = uclient_sid,
			};
		}

		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(accounts);
			os.marshal(uclient_sid);

			return os;
		}

		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref roleid);
			// The stream fills the existing accounts object, so it must be non-null here, as the
			// constructor leaves it.
			os.unmarshal(accounts);
			os.unmarshal(ref uclient_sid);

			return os;
            
		}

		internal override bool SizePolicy(int size)
        {
			// Allows up to 409600, since the first test always holds for an int; 409601 returns
			// false.
			return size <= System.Int32.MaxValue && size > 409600 ? false : true;
        }

	}

}
