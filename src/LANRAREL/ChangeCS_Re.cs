/*
 * Reply of protocol type 755 holding a signed retcode, an Octets accountid, roleid, a flag byte,
 * platform_type, an Octets random, dst_cluster_id and uclient_sid. The two Octets fields are
 * created empty, filled in place by unmarshal and given their own copies in Clone. All eight
 * fields travel in declaration order.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
    
namespace LANRAREL
{
	public class ChangeCS_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 755;
		/// <summary>
		/// retcode is a signed int here, unlike the unsigned retcode of the auction replies.
		/// </summary>
		public int retcode;
		public Octets accountid;
		public long roleid;
		public byte flag;
		public int platform_type;
		public Octets random;
		public int dst_cluster_id;
		public uint uclient_sid;

		public ChangeCS_Re() : base(755)
		{
			retcode = 0;
			accountid = new Octets();
			roleid = 0;
			flag = 0;
			platform_type = 0;
			random = new Octets();
			dst_cluster_id = 0;
			uclient_sid = 0;
		}

		public override object Clone()
		{
			return new ChangeCS_Re() { retcode = retcode, accountid = (Octets)accountid.Clone(), roleid = roleid, flag = flag, platform_type = platform_type, random = (Octets)random.Clone(), dst_cluster_id = dst_cluster_id, uclient_sid = uclient_sid };
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(accountid);
			os.marshal(roleid);
			os.marshal(flag);
			os.marshal(platform_type);
			os.marshal(random);
			os.marshal(dst_cluster_id);
			os.marshal(uclient_sid);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(accountid);
			os.unmarshal(ref roleid);
			os.unmarshal(ref flag);
			os.unmarshal(ref platform_type);
			os.unmarshal(random);
			os.unmarshal(ref dst_cluster_id);
			os.unmarshal(ref uclient_sid);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			// Accepts negative sizes or sizes up to 256, which caps the two Octets fields
			// together.
			return size < 0 || !(size > 256);
		}
	}
}
