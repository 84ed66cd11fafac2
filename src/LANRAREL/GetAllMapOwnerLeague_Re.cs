/*
 * Message type 983 returns retcode, roleid and uclient_sid followed by a vector of MapOwnerLeague
 * entries. The three scalars lead the stream in declaration order, and the vector is written and
 * read last. Clone copies the scalars and calls the vector's Clone instead of sharing the
 * reference.
 */
using System;

namespace LANRAREL
{
    public class GetAllMapOwnerLeague_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 983;


		public int retcode;
		public long roleid;
		public uint uclient_sid;

		public LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.MapOwnerLeague> owner_infos;

		public GetAllMapOwnerLeague_Re() : base(983)
		{
			retcode = 0;
			roleid = 0;
			uclient_sid = 0;
			owner_infos = new LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.MapOwnerLeague>();
		}

		public override object Clone()
		{
			return new GetAllMapOwnerLeague_Re()
{
				retcode = retcode,
				roleid = roleid,
				uclient_sid = uclient_sid,
				owner_infos = (LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.MapOwnerLeague>)owner_infos.Clone(),
			};
		}

		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(owner_infos);

			return os;
		}

		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			// The stream fills the vector the constructor created, so owner_infos must be non-null
			// before decoding.
			os.unmarshal(owner_infos);

			return os;
            
		}

		internal override bool SizePolicy(int size)
        {
			// Accepts at most 1024 because the first test always holds; 1024 gives true and 1025
			// gives false.
			return size <= System.Int32.MaxValue && size > 1024 ? false : true;
        }

	}

}
