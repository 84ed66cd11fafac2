using LANRAREL.Common;
using LANRAREL.Rpcdata;
namespace LANRAREL
{
	/// <summary>
	/// Defines reply type 2007. It writes retcode, a nested Spread object, uclient_sid and a
	/// LongVector online_members, in that order. Since info is encoded by its own logic before
	/// uclient_sid, the reader's position after it depends on that encoding. The limit is 102400
	/// bytes.
	/// </summary>
	public class GetSpreadInfo_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 2007;
		public int retcode;
		public Spread info;
		public uint uclient_sid;
		public LongVector online_members;
		public GetSpreadInfo_Re() : base(2007)
		{
			retcode = 0;
			// info and online_members are created here; unmarshal passes both instances without
			// ref.
			info = new Spread();
			uclient_sid = 0;
			online_members = new LongVector();
		}
		/// <summary>
		/// info and online_members are both replaced by their own Clone results.
		/// </summary>
		public override object Clone()
		{
			return new GetSpreadInfo_Re
			{
				retcode = retcode,
				info = (Spread)info.Clone(),
				uclient_sid = uclient_sid,
				online_members = (LongVector)online_members.Clone()
			};
		}
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(info);
			os.marshal(uclient_sid);
			os.marshal(online_members);
			return os;
		}
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(info);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(online_members);
			return os;
		}
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 102400;
		}
	}
}
