/*
 * Message type 834 returns retcode, roleid, a vector of AccountClusterInfo entries and
 * uclient_sid. marshal and unmarshal both handle them in that order. Clone copies the scalars and
 * calls the vector's Clone rather than copying its reference.
 */
using System;

namespace LANRAREL
{
    public class GetClusterRoleList_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 834;


		public int retcode;
		public long roleid;

		public LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.AccountClusterInfo> accounts;
		public uint uclient_sid;

		public GetClusterRoleList_Re() : base(834)
		{
			retcode = 0;
			roleid = 0;
			accounts = new LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.AccountClusterInfo>();
			uclient_sid = 0;
		}

		public override object Clone()
		{
			return new GetClusterRoleList_Re()
{
				retcode = retcode,
				roleid = roleid,
				accounts = (LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.AccountClusterInfo>)accounts.Clone(),
				uclient_sid = uclient_sid,
			};
		}

		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(accounts);
			os.marshal(uclient_sid);

			return os;
		}

		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			// accounts is decoded into the instance the constructor allocated, so that field must
			// still be non-null.
			os.unmarshal(accounts);
			os.unmarshal(ref uclient_sid);

			return os;
            
		}

		internal override bool SizePolicy(int size)
        {
			// Accepts sizes up to 1048576, and anything larger returns false, because no int fails
			// the MaxValue test.
			return size <= System.Int32.MaxValue && size > 1048576 ? false : true;
        }

	}

}
