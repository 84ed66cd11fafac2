using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Sent once the link accepts the login: the account id and the cluster (zone) of the server.
	/// </summary>
	public class OnlineAnnounce : Protocol
	{
		public const int PROTOCOL_TYPE = 4;
		public Octets accountid;
		public int cluster_id;

		public OnlineAnnounce() : base(4)
		{
			accountid = new Octets();
			cluster_id = 0;
		}

		public override object Clone()
		{
			return new OnlineAnnounce()
			{
				accountid = (Octets)accountid.Clone(),
				cluster_id = cluster_id
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(accountid);
			os.marshal(cluster_id);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(accountid);
			os.unmarshal(ref cluster_id);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 1024;
		}
	}
}
