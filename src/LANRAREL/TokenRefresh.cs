/*
 * Message of protocol type 899 carrying accountid and token as Octets, with a roleid between them.
 * Clone clones both Octets. marshal and unmarshal keep the order accountid, roleid, token, and the
 * two Octets are filled in place without ref.
 */
using LANRAREL.Common;
namespace LANRAREL
{
	public class TokenRefresh : Protocol
	{
		public const int PROTOCOL_TYPE = 899;
		public Octets accountid;
		public long roleid;
		public Octets token;
		public TokenRefresh() : base(899)
		{
			accountid = new LANRAREL.Common.Octets();
			roleid = 0;
			token = new LANRAREL.Common.Octets();
		}
		public override object Clone()
		{
			return new TokenRefresh()
			{
				accountid = (LANRAREL.Common.Octets)accountid.Clone(),
				roleid = roleid,
				token = (LANRAREL.Common.Octets)token.Clone()
			};
		}
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(accountid);
			os.marshal(roleid);
			os.marshal(token);
			return os;
		}
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(accountid);
			os.unmarshal(ref roleid);
			os.unmarshal(token);
			return os;
		}
		/// <summary>
		/// The limit is 102400: a size of 102401 returns false, while a negative size returns true.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			if (size < 0)
				return true;
			if (size > 102400)
				return false;
			return true;
		}
	}
}
