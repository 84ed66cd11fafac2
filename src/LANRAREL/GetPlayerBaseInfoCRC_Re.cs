using LANRAREL.Common;
using LANRAREL.Rpcdata;
namespace LANRAREL
{
	/// <summary>
	/// Defines reply type 132. It carries result, roleid and uclient_sid, followed by two
	/// LongVectors, playerlist and CRClist. The vectors are written and read back to back with
	/// playerlist first, so swapping them on either side would place each list in the other field.
	/// Bodies up to 4096 bytes pass, twice the limit of request 131.
	/// </summary>
	public class GetPlayerBaseInfoCRC_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 132;
		public int result;
		public long roleid;
		public uint uclient_sid;
		public LongVector playerlist;
		public LongVector CRClist;
		/// <summary>
		/// Both vectors start empty, so marshal can run before either is filled.
		/// </summary>
		public GetPlayerBaseInfoCRC_Re() : base(132)
		{
			result = 0;
			roleid = 0;
			uclient_sid = 0;
			playerlist = new LongVector();
			CRClist = new LongVector();
		}
		/// <summary>
		/// Each of the two vectors is replaced by its own Clone, so the copy holds different list
		/// instances.
		/// </summary>
		public override object Clone()
		{
			return new GetPlayerBaseInfoCRC_Re
			{
				result = result,
				roleid = roleid,
				uclient_sid = uclient_sid,
				playerlist = (LongVector)playerlist.Clone(),
				CRClist = (LongVector)CRClist.Clone()
			};
		}
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(result);
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(playerlist);
			os.marshal(CRClist);
			return os;
		}
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref result);
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(playerlist);
			os.unmarshal(CRClist);
			return os;
		}
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 4096;
		}
	}
}
