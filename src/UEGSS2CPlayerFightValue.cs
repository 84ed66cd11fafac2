/*
 * Decodes the player's fight value breakdown: eight ints for self, equip, servant, gem, skill,
 * mount, wing and helper skill power, read in exactly this order after the base class.
 */
using LANRAREL.Common;
using UnityEngine;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CPlayerFightValue : UEGSCmd
{
	public int self_power;
	public int equip_power;
	public int servant_power;
	public int gem_power;
	public int skill_power;
	public int mount_power;
	public int wing_power;
	public int skill_power_for_helper;
	public UEGSS2CPlayerFightValue()
		: base(129)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		// The stream carries no field names, so inserting or reordering a read here shifts every
		// later value.
		self_power = os.unmarshal_int();
		equip_power = os.unmarshal_int();
		servant_power = os.unmarshal_int();
		gem_power = os.unmarshal_int();
		skill_power = os.unmarshal_int();
		mount_power = os.unmarshal_int();
		wing_power = os.unmarshal_int();
		skill_power_for_helper = os.unmarshal_int();
	}

}
