/*
 * Carries a four-field reply with protocol type 913. The constructor zeroes every field, marshal
 * and unmarshal write and read them through an OctetsStream in one fixed order, and SizePolicy
 * bounds the accepted size.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
    
namespace LANRAREL
{
	public class ApplyJoinLeague_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 913;
		public uint retcode;
		public long roleid;
		public uint uclient_sid;
		public long league_id;
		
		/// <summary>
		/// Passes the same 913 as PROTOCOL_TYPE to the base constructor.
		/// </summary>
		public ApplyJoinLeague_Re() : base(913)
		{
			retcode = 0;
			roleid = 0;
			uclient_sid = 0;
			league_id = 0;
		}

		public override object Clone()
		{
			return new ApplyJoinLeague_Re() { retcode = retcode, roleid = roleid, uclient_sid = uclient_sid, league_id = league_id };
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(league_id);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref league_id);
			return os;
		}

		/// <summary>
		/// Accepts any negative size and any size up to 128 inclusive. For example, 128 passes and
		/// 129 fails.
		/// </summary>
		internal override bool SizePolicy(int size)
		{
			return size < 0 || !(size > 128);
		}
	}
}
