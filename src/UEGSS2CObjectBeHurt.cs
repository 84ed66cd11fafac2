/*
 * Decodes a hurt notice: the attacker's 64-bit id, the int damage, then a flag byte.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CObjectBeHurt : UEGSCmd
{
	public long attackerId;
	public int damage;
	public bool self_is_attacker;
	public UEGSS2CObjectBeHurt()
		: base(46)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		attackerId = os.unmarshal_long();
		damage = os.unmarshal_int();
		// Only a byte of exactly 1 sets self_is_attacker; 0 or 2 both give false.
		self_is_attacker = os.unmarshal_byte() == 1;
	}
}
