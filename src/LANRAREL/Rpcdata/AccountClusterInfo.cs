/*
 * Holds an account's Octets id together with a vector of RoleClusterInfo entries, and copies,
 * writes and reads them as one record. marshal and unmarshal handle the two fields in the same
 * order, accountid first, so the layout read back matches the one written. The constructor creates
 * both containers empty, and unmarshal fills those instances in place.
 */
using System.Security.Cryptography;
using LANRAREL.Common;
namespace LANRAREL.Rpcdata
{
	public class AccountClusterInfo : LANRAREL.Common.MarshalData
	{
		public Octets accountid;
		public RpcDataVector<RoleClusterInfo> rolelist;
		public AccountClusterInfo()
		{
			accountid = new LANRAREL.Common.Octets();
			rolelist = new LANRAREL.Common.RpcDataVector<RoleClusterInfo>();
		}
		public override object Clone()
		{
			return new AccountClusterInfo()
			{
				accountid = (LANRAREL.Common.Octets)accountid.Clone(),
				rolelist = (LANRAREL.Common.RpcDataVector<RoleClusterInfo>)rolelist.Clone()
			};
		}
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(accountid);
			os.marshal(rolelist);
			return os;
		}
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(accountid);
			os.unmarshal(rolelist);
			return os;
		}
	}
}
