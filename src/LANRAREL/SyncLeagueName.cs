/*
 * Serializes protocol 973, a leagueid paired with an Octets name. Clone gives the copy the result
 * of league_name.Clone.
 */
using LANRAREL.Common;

namespace LANRAREL
{
	public class SyncLeagueName : Protocol {
		public const int PROTOCOL_TYPE = 973;
		public long leagueid;
		public Octets league_name;
		public SyncLeagueName() : base(PROTOCOL_TYPE) {
			leagueid = 0L;
			league_name = new Octets();
		}

		public override object Clone() {
			SyncLeagueName _protocol = new SyncLeagueName();
			_protocol.leagueid = leagueid;
			_protocol.league_name = (Octets)league_name.Clone();
			return _protocol;
		}

		public override OctetsStream marshal(OctetsStream os) {
			os.marshal(leagueid);
			os.marshal(league_name);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os) {
			os.unmarshal(ref leagueid);
			// league_name is read into the existing Octets object, with no ref.
			os.unmarshal(league_name);
			return os;
		}

		internal override bool SizePolicy(int size) {
			// Accepts sizes up to and including 256.
			return size <= 256;
		}
	}
}
