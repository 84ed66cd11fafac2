namespace LANRAREL
{
	/// <summary>
	/// City-battle definitions.
	/// </summary>
	public class UEBattlefield
	{
		/// <summary>
		/// Bits of a player's camp mask in a city battle.
		/// </summary>
		public enum ECFieldPlayerCampMask
		{
			ECBF_CAMPMASK_ATK = 0x1,
			ECBF_CAMPMASK_DEF = 0x2,
		}
	}
}
