/*
 * Message type 665 is made only of scalar fields: roleid, eleven int arena counters and
 * uclient_sid. marshal and unmarshal walk the same thirteen fields in declaration order, so that
 * order is the whole wire layout. The constructor zeros every field, and Clone copies each value
 * into a new instance. SizePolicy accepts sizes up to 256.
 */
using System;

namespace LANRAREL
{
    public class GetArenaInfo_Re : Protocol
	{
		public const int PROTOCOL_TYPE = 665;


		public long roleid;
		public int arena_rank;
		public int arena_status;
		public int arena_day_win;
		public int arena_day_total;
		public int arena_week_win;
		public int arena_week_total;
		public int arena_best_day_win;
		public int arena_best_day_total;
		public int arena_best_week_win;
		public int arena_best_week_total;
		public int arena_reset_times;
		public uint uclient_sid;

		public GetArenaInfo_Re() : base(665)
		{
			roleid = 0;
			arena_rank = 0;
			arena_status = 0;
			arena_day_win = 0;
			arena_day_total = 0;
			arena_week_win = 0;
			arena_week_total = 0;
			arena_best_day_win = 0;
			arena_best_day_total = 0;
			arena_best_week_win = 0;
			arena_best_week_total = 0;
			arena_reset_times = 0;
			uclient_sid = 0;
		}

		public override object Clone()
		{
			return new GetArenaInfo_Re()
{
				roleid = roleid,
				arena_rank = arena_rank,
				arena_status = arena_status,
				arena_day_win = arena_day_win,
				arena_day_total = arena_day_total,
				arena_week_win = arena_week_win,
				arena_week_total = arena_week_total,
				arena_best_day_win = arena_best_day_win,
				arena_best_day_total = arena_best_day_total,
				arena_best_week_win = arena_best_week_win,
				arena_best_week_total = arena_best_week_total,
				arena_reset_times = arena_reset_times,
				uclient_sid = uclient_sid,
			};
		}

		public override LANRAREL.Common.OctetsStream marshal(LANRAREL.Common.OctetsStream os)
		{
			// Each write here must keep the same position as its read in unmarshal. For example,
			// swapping arena_day_win and arena_day_total in only one method would deliver each
			// value in the other field.
			os.marshal(roleid);
			os.marshal(arena_rank);
			os.marshal(arena_status);
			os.marshal(arena_day_win);
			os.marshal(arena_day_total);
			os.marshal(arena_week_win);
			os.marshal(arena_week_total);
			os.marshal(arena_best_day_win);
			os.marshal(arena_best_day_total);
			os.marshal(arena_best_week_win);
			os.marshal(arena_best_week_total);
			os.marshal(arena_reset_times);
			os.marshal(uclient_sid);

			return os;
		}

		public override LANRAREL.Common.OctetsStream unmarshal(LANRAREL.Common.OctetsStream os)
		{
			// Every field is read by ref into this instance. A new field must be added here at the
			// same position as in marshal, and also to the constructor and Clone, or copies will
			// not carry it.
			os.unmarshal(ref roleid);
			os.unmarshal(ref arena_rank);
			os.unmarshal(ref arena_status);
			os.unmarshal(ref arena_day_win);
			os.unmarshal(ref arena_day_total);
			os.unmarshal(ref arena_week_win);
			os.unmarshal(ref arena_week_total);
			os.unmarshal(ref arena_best_day_win);
			os.unmarshal(ref arena_best_day_total);
			os.unmarshal(ref arena_best_week_win);
			os.unmarshal(ref arena_best_week_total);
			os.unmarshal(ref arena_reset_times);
			os.unmarshal(ref uclient_sid);

			return os;
            
		}

		internal override bool SizePolicy(int size)
        {
			// The MaxValue test holds for any int, so 256 passes and 257 fails.
			return size <= System.Int32.MaxValue && size > 256 ? false : true;
        }

	}

}
