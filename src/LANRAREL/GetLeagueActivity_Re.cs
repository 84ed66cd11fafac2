/*
 * Carries ten fields as protocol type 981: a retcode, roleid and uclient_sid, an activity_type
 * byte, line_id and map_id, a three-float position and an open_state byte. marshal and unmarshal
 * walk the fields in the same fixed order, and Clone copies each one directly since all are value
 * types.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL
{
	public class GetLeagueActivity_Re : Protocol
	{
		public const Int32 PROTOCOL_TYPE = 981;
		public Int32 retcode;
		public Int64 roleid;
		public UInt32 uclient_sid;
		public Byte activity_type;
		public UInt32 line_id;
		public UInt32 map_id;
		public Single pos_x;
		public Single pos_y;
		public Single pos_z;
		public Byte open_state;

		public GetLeagueActivity_Re() : base(981)
		{
			this.retcode = 0;
			this.roleid = 0L;
			this.uclient_sid = 0u;
			this.activity_type = 0;
			this.line_id = 0u;
			this.map_id = 0u;
			this.pos_x = 0;
			this.pos_y = 0;
			this.pos_z = 0;
			this.open_state = 0;
		}

		public override object Clone()
		{
			return new GetLeagueActivity_Re
			{
				retcode = this.retcode,
				roleid = this.roleid,
				uclient_sid = this.uclient_sid,
				activity_type = this.activity_type,
				line_id = this.line_id,
				map_id = this.map_id,
				pos_x = this.pos_x,
				pos_y = this.pos_y,
				pos_z = this.pos_z,
				open_state = this.open_state
			};
		}

		public override OctetsStream marshal(OctetsStream os)
		{
			os.marshal(this.retcode);
			os.marshal(this.roleid);
			os.marshal(this.uclient_sid);
			os.marshal(this.activity_type);
			os.marshal(this.line_id);
			os.marshal(this.map_id);
			// pos_x, pos_y and pos_z go out as three consecutive Single values in x, y, z order;
			// unmarshal must read them in that order or the coordinates swap silently.
			os.marshal(this.pos_x);
			os.marshal(this.pos_y);
			os.marshal(this.pos_z);
			os.marshal(this.open_state);
			return os;
		}

		public override OctetsStream unmarshal(OctetsStream os)
		{
			os.unmarshal(ref this.retcode);
			os.unmarshal(ref this.roleid);
			os.unmarshal(ref this.uclient_sid);
			os.unmarshal(ref this.activity_type);
			os.unmarshal(ref this.line_id);
			os.unmarshal(ref this.map_id);
			os.unmarshal(ref this.pos_x);
			os.unmarshal(ref this.pos_y);
			os.unmarshal(ref this.pos_z);
			os.unmarshal(ref this.open_state);
			return os;
		}

		internal override bool SizePolicy(Int32 size)
		{
			// The limit here is 64, lower than in most messages in this set; 64 passes, 65 fails,
			// and zero or negative sizes also pass.
			return size <= 0 || size <= 64;
		}
	}
}
