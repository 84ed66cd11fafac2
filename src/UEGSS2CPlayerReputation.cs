/*
 * Decodes reputation data: exactly 64 ints into reputation, then exactly 8 bytes into flag, with
 * no counts on the wire.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CPlayerReputation : UEGSCmd
{
	/// <summary>
	/// Both arrays are sized once at construction and fully overwritten by each UnMarshal.
	/// </summary>
	public int[] reputation = new int[64];
	public byte[] flag = new byte[8];
	public UEGSS2CPlayerReputation()
		: base(138)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		for(uint count=0; count < reputation.Length; ++count)
		{
			reputation[count] = os.unmarshal_int();
		}
		for(uint count=0; count < flag.Length; ++count)
		{
			flag[count] = os.unmarshal_byte();
		}
	}

}
