using LANRAREL.Common;
using LANRAREL.Rpcdata;
namespace LANRAREL
{
	/// <summary>
	/// Defines reply type 862. It writes roleid, an int combo, a vector of PlayerPvpLadderEvent and
	/// uclient_sid. uclient_sid follows the event vector, so its position shifts with the number of
	/// events. unmarshal reads the same sequence, and SizePolicy admits up to 10240 bytes.
	/// </summary>
	public class GetPvpladderRecord_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 862;
		public long roleid;
		public int combo;
		public RpcDataVector<PlayerPvpLadderEvent> events;
		public uint uclient_sid;
		public GetPvpladderRecord_Re() : base(862)
		{
			roleid = 0;
			combo = 0;
			// events begins empty, so a reply with no records still marshals.
			events = new RpcDataVector<PlayerPvpLadderEvent>();
			uclient_sid = 0;
		}
		/// <summary>
		/// events is copied through its own Clone rather than shared.
		/// </summary>
		public override object Clone()
		{
			return new GetPvpladderRecord_Re
			{
				roleid = roleid,
				combo = combo,
				events = (RpcDataVector<PlayerPvpLadderEvent>)events.Clone(),
				uclient_sid = uclient_sid
			};
		}
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(combo);
			os.marshal(events);
			os.marshal(uclient_sid);
			return os;
		}
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref combo);
			os.unmarshal(events);
			os.unmarshal(ref uclient_sid);
			return os;
		}
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 10240;
		}
	}
}
