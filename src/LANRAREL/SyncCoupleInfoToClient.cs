/*
 * Serializes protocol 882, which wraps a nested CoupleMember between roleid and the two trailing
 * values. The nested object is handled through its own clone and stream routines rather than field
 * by field.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;

namespace LANRAREL
{
	public class SyncCoupleInfoToClient : Protocol {
		public const int PROTOCOL_TYPE = 882;
		public long roleid;
		public CoupleMember member;
		public uint uclient_sid;
		public int handle;
		public SyncCoupleInfoToClient() : base(PROTOCOL_TYPE) {
			roleid = 0L;
			member = new CoupleMember();
			uclient_sid = 0u;
			handle = 0;
		}

		public override object Clone() {
			SyncCoupleInfoToClient _protocol = new SyncCoupleInfoToClient();
			_protocol.roleid = roleid;
			// The nested member is duplicated through CoupleMember.Clone and cast back, while the
			// plain fields are assigned.
			_protocol.member = (CoupleMember)member.Clone();
			_protocol.uclient_sid = uclient_sid;
			_protocol.handle = handle;
			return _protocol;
		}

		public override OctetsStream marshal(OctetsStream os) {
			os.marshal(roleid);
			os.marshal(member);
			os.marshal(uclient_sid);
			os.marshal(handle);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os) {
			os.unmarshal(ref roleid);
			// member is filled in place on the existing object, so it must be non-null before
			// unmarshal runs. The constructor provides one.
			os.unmarshal(member);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref handle);
			return os;
		}

		internal override bool SizePolicy(int size) {
			// A limit of 409600, well above the flat messages, to fit the nested member.
			return size <= 409600;
		}
	}
}
