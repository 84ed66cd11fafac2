/*
 * Records award state for one role: tid, award_value, award_idx, award_mask, last_award_time and
 * roleid, followed by five reserved ints. Every field is a value type, so Clone is a
 * field-by-field copy and unmarshal reads each field through ref.
 */
using System.Security.Cryptography;
using LANRAREL.Common;
namespace LANRAREL.Rpcdata
{
	public class ChargeAwardInfo : LANRAREL.Common.MarshalData
	{
		public int tid;
		public int award_value;
		public int award_idx;
		public int award_mask;
		public int last_award_time;
		public long roleid;
		/// <summary>
		/// The reserved fields are always written and read like any other field. Removing one
		/// shifts every later position and breaks agreement with anything reading the old order.
		/// </summary>
		public int reserved0;
		public int reserved1;
		public int reserved2;
		public int reserved3;
		public int reserved4;
		public ChargeAwardInfo()
		{
			tid = 0;
			award_value = 0;
			award_idx = 0;
			award_mask = 0;
			last_award_time = 0;
			roleid = 0;
			reserved0 = 0;
			reserved1 = 0;
			reserved2 = 0;
			reserved3 = 0;
			reserved4 = 0;
		}
		public override object Clone()
		{
			return new ChargeAwardInfo()
			{
				tid = tid,
				award_value = award_value,
				award_idx = award_idx,
				award_mask = award_mask,
				last_award_time = last_award_time,
				roleid = roleid,
				reserved0 = reserved0,
				reserved1 = reserved1,
				reserved2 = reserved2,
				reserved3 = reserved3,
				reserved4 = reserved4
			};
		}
		/// <summary>
		/// roleid, a long, comes after five ints and before the reserved block, and unmarshal
		/// mirrors this order exactly.
		/// </summary>
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(tid);
			os.marshal(award_value);
			os.marshal(award_idx);
			os.marshal(award_mask);
			os.marshal(last_award_time);
			os.marshal(roleid);
			os.marshal(reserved0);
			os.marshal(reserved1);
			os.marshal(reserved2);
			os.marshal(reserved3);
			os.marshal(reserved4);
			return os;
		}
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref tid);
			os.unmarshal(ref award_value);
			os.unmarshal(ref award_idx);
			os.unmarshal(ref award_mask);
			os.unmarshal(ref last_award_time);
			os.unmarshal(ref roleid);
			os.unmarshal(ref reserved0);
			os.unmarshal(ref reserved1);
			os.unmarshal(ref reserved2);
			os.unmarshal(ref reserved3);
			os.unmarshal(ref reserved4);
			return os;
		}
	}
}
