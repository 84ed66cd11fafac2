/*
 * Message type 853 returns a vector of TopItem entries followed by tid, selfrank, uclient_sid,
 * maxsize and pageid. The vector comes first on the stream, so every scalar is read only after it
 * has been fully decoded. Clone copies the scalars and takes items from the vector's own Clone.
 */
using System;

namespace LANRAREL
{
    public class GetIntimeTop_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 853;


		public LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.TopItem> items;
		public int tid;
		public int selfrank;
		public uint uclient_sid;
		public int maxsize;
		public int pageid;

		public GetIntimeTop_Re() : base(853)
		{
			items = new LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.TopItem>();
			tid = 0;
			selfrank = 0;
			uclient_sid = 0;
			maxsize = 0;
			pageid = 0;
		}

		public override object Clone()
		{
			return new GetIntimeTop_Re()
{
				items = (LANRAREL.Common.RpcDataVector<LANRAREL.Rpcdata.TopItem>)items.Clone(),
				tid = tid,
				selfrank = selfrank,
				uclient_sid = uclient_sid,
				maxsize = maxsize,
				pageid = pageid,
			};
		}

		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			// items leads the layout; unmarshal must also read it first, or every later field is
			// taken from the wrong position.
			os.marshal(items);
			os.marshal(tid);
			os.marshal(selfrank);
			os.marshal(uclient_sid);
			os.marshal(maxsize);
			os.marshal(pageid);

			return os;
		}

		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			// The stream fills the vector the constructor created, so items must be non-null
			// before decoding.
			os.unmarshal(items);
			os.unmarshal(ref tid);
			os.unmarshal(ref selfrank);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref maxsize);
			os.unmarshal(ref pageid);

			return os;
            
		}

		internal override bool SizePolicy(int size)
        {
			// Accepts sizes up to 40960; 40961 returns false.
			return size <= System.Int32.MaxValue && size > 40960 ? false : true;
        }

	}

}
