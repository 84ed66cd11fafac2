using LANRAREL.Common;

namespace LANRAREL
{
	/// <summary>
	/// Login answer to Challenge: the account name, the HMAC of the challenge nonce keyed by
	/// MD5(name, password) (GLinkClient.SetupResponse fills both) and the device mac.
	/// </summary>
	public class Response : Protocol
	{
		public const int PROTOCOL_TYPE = 2;
		public Octets accountname;
		public Octets response;
		public Octets mac;

		public Response() : base(2)
		{
			accountname = new Octets();
			response = new Octets();
			mac = new Octets();
		}

		public override object Clone()
		{
			return new Response()
			{
				accountname = (Octets)accountname.Clone(),
				response = (Octets)response.Clone(),
				mac = (Octets)mac.Clone()
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(accountname);
			os.marshal(response);
			os.marshal(mac);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(accountname);
			os.unmarshal(response);
			os.unmarshal(mac);
			return os;
		}

		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 1024;
		}
	}
}
