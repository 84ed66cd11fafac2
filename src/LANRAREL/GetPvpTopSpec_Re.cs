/*
 * Defines reply type 859. It holds roleid, tid, selfrank and maxsize as plain values, then an
 * IntVector poslist and a vector of TopItem, then uclient_sid and high_rank. The two vectors are
 * written and read back to back in the middle of the body, so the trailing uclient_sid and
 * high_rank can be located only after both lists are consumed. Any change to the field order must
 * be applied to marshal and unmarshal together. Bodies up to 20480 bytes are accepted.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
namespace LANRAREL
{
	public class GetPvpTopSpec_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 859;
		public long roleid;
		public int tid;
		public int selfrank;
		public int maxsize;
		public IntVector poslist;
		public RpcDataVector<TopItem> items;
		public uint uclient_sid;
		public int high_rank;
		public GetPvpTopSpec_Re() : base(859)
		{
			roleid = 0;
			tid = 0;
			selfrank = 0;
			maxsize = 0;
			// Both vectors start empty, so marshal can run before the lists are filled.
			poslist = new IntVector();
			items = new RpcDataVector<TopItem>();
			uclient_sid = 0;
			high_rank = 0;
		}
		/// <summary>
		/// poslist and items are copied through their own Clone methods, and the six scalars are
		/// copied by value.
		/// </summary>
		public override object Clone()
		{
			return new GetPvpTopSpec_Re
			{
				roleid = roleid,
				tid = tid,
				selfrank = selfrank,
				maxsize = maxsize,
				poslist = (IntVector)poslist.Clone(),
				items = (RpcDataVector<TopItem>)items.Clone(),
				uclient_sid = uclient_sid,
				high_rank = high_rank
			};
		}
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(tid);
			os.marshal(selfrank);
			os.marshal(maxsize);
			os.marshal(poslist);
			os.marshal(items);
			os.marshal(uclient_sid);
			os.marshal(high_rank);
			return os;
		}
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref tid);
			os.unmarshal(ref selfrank);
			os.unmarshal(ref maxsize);
			os.unmarshal(poslist);
			os.unmarshal(items);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref high_rank);
			return os;
		}
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 20480;
		}
	}
}
