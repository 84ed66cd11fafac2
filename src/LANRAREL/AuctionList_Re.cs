/*
 * Reply of protocol type 1022 with no retcode field. It carries roleid, uclient_sid, a signed
 * begin and total, and a UIntVector of ids, serialized in that order.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
    
namespace LANRAREL
{
	public class AuctionList_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 1022;
		public long roleid;
		public uint uclient_sid;
		public int begin;
		public int total;
		/// <summary>
		/// ids are uint, unlike the LongVector in AuctionGetItem, so moving them into
		/// AuctionGetItem.ids means converting each uint to long.
		/// </summary>
		public UIntVector ids;
		
		public AuctionList_Re() : base(1022)
		{
			roleid = 0;
			uclient_sid = 0;
			begin = 0;
			total = 0;
			ids = new UIntVector();
		}

		public override object Clone()
		{
			return new AuctionList_Re() { roleid = roleid, uclient_sid = uclient_sid, begin = begin, total = total, ids = (UIntVector)ids.Clone() };
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(begin);
			os.marshal(total);
			os.marshal(ids);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref begin);
			os.unmarshal(ref total);
			os.unmarshal(ids);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Accepts negative sizes or sizes up to 4096.
			return size < 0 || !(size > 4096);
		}
	}
}
