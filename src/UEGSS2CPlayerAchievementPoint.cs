/*
 * Decodes a player's achievement point total: the player's 64-bit id, then the int point value,
 * read in that order after the base class.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CPlayerAchievementPoint : UEGSCmd
{
	public long playerID;
	public int achievementPoint;
	public UEGSS2CPlayerAchievementPoint()
		: base(137)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		playerID = os.unmarshal_long();
		achievementPoint = os.unmarshal_int();
	}
}
