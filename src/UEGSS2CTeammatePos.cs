/*
 * Decodes a teammate position: team id and member id as 64-bit values, three floats for x, y and
 * z, then an int instance id.
 */
using LANRAREL.Common;
using UnityEngine;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CTeammatePos : UEGSCmd
{
	public long team_id;
	public long id;
	public Vector3 pos;
	public int inst_id;
	public UEGSS2CTeammatePos()
		: base(113)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		team_id = os.unmarshal_long();
		id = os.unmarshal_long();
		// pos is a field, so setting x, y and z one by one updates it in place.
		pos.x = os.unmarshal_float();
		pos.y = os.unmarshal_float();
		pos.z = os.unmarshal_float();
		inst_id = os.unmarshal_int();
	}

}
