/*
 * Decodes a player rename: the 64-bit player id, then the new name.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CPlayerRename : UEGSCmd
{
	public long playerID;
	public string newName;
	public UEGSS2CPlayerRename()
		: base(128)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		playerID = os.unmarshal_long();
		// The name is read by passing the encoding name Unicode to unmarshal_String.
		newName = os.unmarshal_String("Unicode");
	}

}
