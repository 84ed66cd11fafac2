/*
 * Message of protocol type 225 carrying an Octets accountid, roleid, uclient_sid, a signed
 * cash_add and a vector of ChargeAwardInfo. The Octets comes first and the vector last on the
 * wire. Both are created empty, filled in place by unmarshal and copied through their own Clone.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
    
namespace LANRAREL
{
	public class ChargeAwardNotify : Protocol
	{
		public const int PROTOCOL_TYPE = 225;
		public Octets accountid;
		public long roleid;
		public uint uclient_sid;
		/// <summary>
		/// Signed, so a negative cash_add passes through marshal unchanged.
		/// </summary>
		public int cash_add;
		public RpcDataVector<ChargeAwardInfo> award;
		
		public ChargeAwardNotify() : base(225)
		{
			accountid = new Octets();
			roleid = 0;
			uclient_sid = 0;
			cash_add = 0;
			award = new RpcDataVector<ChargeAwardInfo>();
		}

		public override object Clone()
		{
			return new ChargeAwardNotify() { accountid = (Octets)accountid.Clone(), roleid = roleid, uclient_sid = uclient_sid, cash_add = cash_add, award = (RpcDataVector<ChargeAwardInfo>)award.Clone() };
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(accountid);
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(cash_add);
			os.marshal(award);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(accountid);
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref cash_add);
			os.unmarshal(award);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Accepts negative sizes or sizes up to 10240, which bounds the award vector.
			return size < 0 || !(size > 10240);
		}
	}
}
