using LANRAREL.Common;
using LANRAREL.Rpcdata;
namespace LANRAREL
{
	/// <summary>
	/// Defines reply type 130. It writes retcode, roleid and uclient_sid, then one nested
	/// ElsePlayerBaseInfo, and reads them back in the same order. The player object is encoded by
	/// its own marshal logic inside the OctetsStream, and the total body is capped at 2048 bytes.
	/// </summary>
	public class GetPlayerBaseInfo_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 130;
		public int retcode;
		public long roleid;
		public uint uclient_sid;
		public ElsePlayerBaseInfo player;
		public GetPlayerBaseInfo_Re() : base(130)
		{
			retcode = 0;
			roleid = 0;
			uclient_sid = 0;
			// player is created up front, and unmarshal passes this instance without ref.
			player = new ElsePlayerBaseInfo();
		}
		/// <summary>
		/// player is replaced by its own Clone, so the new message does not share the source's
		/// player object.
		/// </summary>
		public override object Clone()
		{
			return new GetPlayerBaseInfo_Re
			{
				retcode = retcode,
				roleid = roleid,
				uclient_sid = uclient_sid,
				player = (ElsePlayerBaseInfo)player.Clone()
			};
		}
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(uclient_sid);
			os.marshal(player);
			return os;
		}
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(player);
			return os;
		}
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 2048;
		}
	}
}
