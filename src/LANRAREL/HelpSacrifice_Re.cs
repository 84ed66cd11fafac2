/*
 * Defines reply type 990. It writes retcode, roleid, target_rid, uclient_sid, token, a byte
 * altar_id and an int sacrifice_tid. uclient_sid sits in the middle of the body here, not at the
 * end, and unmarshal must follow exactly this sequence. Every field has a fixed width, with no
 * vectors or Octets, so the 64-byte limit applies to a body of known size.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
namespace LANRAREL
{
	public class HelpSacrifice_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 990;
		public int retcode;
		public long roleid;
		public long target_rid;
		public uint uclient_sid;
		public int token;
		public byte altar_id;
		public int sacrifice_tid;
		public HelpSacrifice_Re() : base(990)
		{
			retcode = 0;
			roleid = 0;
			target_rid = 0;
			uclient_sid = 0;
			token = 0;
			altar_id = 0;
			sacrifice_tid = 0;
		}
		public override object Clone()
		{
			// All seven fields are value types, so the copy shares no objects with the source.
			return new HelpSacrifice_Re
			{
				retcode = retcode,
				roleid = roleid,
				target_rid = target_rid,
				uclient_sid = uclient_sid,
				token = token,
				altar_id = altar_id,
				sacrifice_tid = sacrifice_tid
			};
		}
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(retcode);
			os.marshal(roleid);
			os.marshal(target_rid);
			os.marshal(uclient_sid);
			os.marshal(token);
			// The byte altar_id is followed by the int sacrifice_tid, and the reader must use the
			// same types in the same order.
			os.marshal(altar_id);
			os.marshal(sacrifice_tid);
			return os;
		}
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref retcode);
			os.unmarshal(ref roleid);
			os.unmarshal(ref target_rid);
			os.unmarshal(ref uclient_sid);
			os.unmarshal(ref token);
			os.unmarshal(ref altar_id);
			os.unmarshal(ref sacrifice_tid);
			return os;
		}
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 64;
		}
	}
}
