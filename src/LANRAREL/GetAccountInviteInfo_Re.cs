/*
 * Message type 1707 holds roleid, a vector of HestiaAccountInviteInfo records and uclient_sid.
 * marshal writes them to an OctetsStream in declaration order, and unmarshal reads them back in
 * that same order. Clone gives the copy the vector's own Clone result instead of the same
 * reference.
 */
using System;

namespace LANRAREL
{
    public class GetAccountInviteInfo_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 1707;


		public long roleid;

		public LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.HestiaAccountInviteInfo> invites;
		public uint uclient_sid;

		/// <summary>
		/// The literal 1707 passed to the base constructor repeats PROTOCOL_TYPE, so a change to
		/// one must be made to the other.
		/// </summary>
		public GetAccountInviteInfo_Re() : base(1707)
		{
			roleid = 0;
			invites = new LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.HestiaAccountInviteInfo>();
			uclient_sid = 0;
		}

		public override object Clone()
		{
			return new GetAccountInviteInfo_Re()
{
				roleid = roleid,
				invites = (LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.HestiaAccountInviteInfo>)invites.Clone(),
				uclient_sid = uclient_sid,
			};
		}

		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(roleid);
			// The vector sits between the two scalars. unmarshal reads it at the same position, so
			// moving it in only one method misplaces uclient_sid.
			os.marshal(invites);
			os.marshal(uclient_sid);

			return os;
		}

		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref roleid);
			// No ref here: the stream fills the invites object the constructor created, so invites
			// must not be null when this runs.
			os.unmarshal(invites);
			os.unmarshal(ref uclient_sid);

			return os;
            
		}

		internal override bool SizePolicy(int size)
        {
			// The first test holds for every int, so this is true exactly when size is at most
			// 20480. For example, 20480 gives true and 20481 gives false.
			return size <= System.Int32.MaxValue && size > 20480 ? false : true;
        }

	}

}
