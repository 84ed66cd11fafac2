/*
 * Holds the state of a married pair: ids for the marriage and for each spouse, timeouts and
 * sponsors for remove_eng and divorce, wedding_index and marry_status. For each spouse it keeps
 * level, prof, name, gender, a first flag and a time, then an intimacy count and four reserved
 * ints. Clone copies the value fields and clones the two name Octets. marshal and unmarshal cover
 * all twenty-six fields in one shared order.
 */
using System.Security.Cryptography;
using LANRAREL.Common;
namespace LANRAREL.Rpcdata
{
	public class CoupleMember : LANRAREL.Common.MarshalData
	{
		public long marry_id;
		public long husband;
		public long wife;
		public long remove_eng_timeout;
		public long remove_eng_sponser;
		public int wedding_index;
		public sbyte marry_status;
		public byte husband_level;
		public byte wife_level;
		public byte husband_prof;
		public byte wife_prof;
		/// <summary>
		/// The two names are the only reference-type fields. The constructor creates them empty, so
		/// unmarshal has instances to fill and Clone has objects to clone.
		/// </summary>
		public Octets husband_name;
		public Octets wife_name;
		public byte husband_gender;
		public byte wife_gender;
		public long divorce_timeout;
		public long divorce_sponser;
		public sbyte husband_first;
		public sbyte wife_first;
		public long husband_time;
		public long wife_time;
		public int intimacy;
		public int reserved0;
		public int reserved1;
		public int reserved2;
		public int reserved3;
		public CoupleMember()
		{
			// Every numeric field starts at 0 and both names start as empty Octets, so a fresh
			// instance marshals as an all-zero record with empty names.
			marry_id = 0;
			husband = 0;
			wife = 0;
			remove_eng_timeout = 0;
			remove_eng_sponser = 0;
			wedding_index = 0;
			marry_status = 0;
			husband_level = 0;
			wife_level = 0;
			husband_prof = 0;
			wife_prof = 0;
			husband_name = new LANRAREL.Common.Octets();
			wife_name = new LANRAREL.Common.Octets();
			husband_gender = 0;
			wife_gender = 0;
			divorce_timeout = 0;
			divorce_sponser = 0;
			husband_first = 0;
			wife_first = 0;
			husband_time = 0;
			wife_time = 0;
			intimacy = 0;
			reserved0 = 0;
			reserved1 = 0;
			reserved2 = 0;
			reserved3 = 0;
		}
		public override object Clone()
		{
			return new CoupleMember()
			{
				marry_id = marry_id,
				husband = husband,
				wife = wife,
				remove_eng_timeout = remove_eng_timeout,
				remove_eng_sponser = remove_eng_sponser,
				wedding_index = wedding_index,
				marry_status = marry_status,
				husband_level = husband_level,
				wife_level = wife_level,
				husband_prof = husband_prof,
				wife_prof = wife_prof,
				husband_name = (LANRAREL.Common.Octets)husband_name.Clone(),
				wife_name = (LANRAREL.Common.Octets)wife_name.Clone(),
				husband_gender = husband_gender,
				wife_gender = wife_gender,
				divorce_timeout = divorce_timeout,
				divorce_sponser = divorce_sponser,
				husband_first = husband_first,
				wife_first = wife_first,
				husband_time = husband_time,
				wife_time = wife_time,
				intimacy = intimacy,
				reserved0 = reserved0,
				reserved1 = reserved1,
				reserved2 = reserved2,
				reserved3 = reserved3
			};
		}
		/// <summary>
		/// Fields are written in declaration order, with husband before wife in each pair: level,
		/// prof, name, gender, first and time. unmarshal repeats this sequence exactly. Moving a
		/// line here without the matching line there misreads every field that follows.
		/// </summary>
		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			os.marshal(marry_id);
			os.marshal(husband);
			os.marshal(wife);
			os.marshal(remove_eng_timeout);
			os.marshal(remove_eng_sponser);
			os.marshal(wedding_index);
			os.marshal(marry_status);
			os.marshal(husband_level);
			os.marshal(wife_level);
			os.marshal(husband_prof);
			os.marshal(wife_prof);
			os.marshal(husband_name);
			os.marshal(wife_name);
			os.marshal(husband_gender);
			os.marshal(wife_gender);
			os.marshal(divorce_timeout);
			os.marshal(divorce_sponser);
			os.marshal(husband_first);
			os.marshal(wife_first);
			os.marshal(husband_time);
			os.marshal(wife_time);
			os.marshal(intimacy);
			os.marshal(reserved0);
			os.marshal(reserved1);
			os.marshal(reserved2);
			os.marshal(reserved3);
			return os;
		}
		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			os.unmarshal(ref marry_id);
			os.unmarshal(ref husband);
			os.unmarshal(ref wife);
			os.unmarshal(ref remove_eng_timeout);
			os.unmarshal(ref remove_eng_sponser);
			os.unmarshal(ref wedding_index);
			os.unmarshal(ref marry_status);
			os.unmarshal(ref husband_level);
			os.unmarshal(ref wife_level);
			os.unmarshal(ref husband_prof);
			os.unmarshal(ref wife_prof);
			// husband_name and wife_name are filled in place without ref, while the other
			// twenty-four fields are read through ref into this instance.
			os.unmarshal(husband_name);
			os.unmarshal(wife_name);
			os.unmarshal(ref husband_gender);
			os.unmarshal(ref wife_gender);
			os.unmarshal(ref divorce_timeout);
			os.unmarshal(ref divorce_sponser);
			os.unmarshal(ref husband_first);
			os.unmarshal(ref wife_first);
			os.unmarshal(ref husband_time);
			os.unmarshal(ref wife_time);
			os.unmarshal(ref intimacy);
			os.unmarshal(ref reserved0);
			os.unmarshal(ref reserved1);
			os.unmarshal(ref reserved2);
			os.unmarshal(ref reserved3);
			return os;
		}
	}
}
