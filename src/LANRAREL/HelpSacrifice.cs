/*
 * Defines request type 989. It carries two role ids, an int token and two single-byte fields,
 * altar_id and only_query. marshal writes them in declaration order and unmarshal reads them in
 * the same order. Unlike most requests here it has no uclient_sid field. The body is capped at 64
 * bytes.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
namespace LANRAREL
{
	public class HelpSacrifice : Protocol
	{
		public const int PROTOCOL_TYPE = 989;
		public long roleid;
		public long target_rid;
		public int token;
		public byte altar_id;
		public byte only_query;
		public HelpSacrifice() : base(989)
		{
			roleid = 0;
			target_rid = 0;
			token = 0;
			altar_id = 0;
			only_query = 0;
		}
		public override object Clone()
		{
			return new HelpSacrifice
			{
				roleid = roleid,
				target_rid = target_rid,
				token = token,
				altar_id = altar_id,
				only_query = only_query
			};
		}
		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(roleid);
			os.marshal(target_rid);
			os.marshal(token);
			// altar_id and only_query are byte fields, so they go through the byte overloads of
			// marshal.
			os.marshal(altar_id);
			os.marshal(only_query);
			return os;
		}
		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref roleid);
			os.unmarshal(ref target_rid);
			os.unmarshal(ref token);
			os.unmarshal(ref altar_id);
			os.unmarshal(ref only_query);
			return os;
		}
		internal override bool SizePolicy(int size)
		{
			return size < 0 || size <= 64;
		}
	}
}
