namespace LANRAREL
{
	/// <summary>
	/// Bits of a player's 64-bit state word (PlayerInfoState.state, UEPlayer.States), which
	/// StateBits, StateTypes, StateTypes2, StateTypesEx and PlayerState share. Bits 0-2 and 35 are
	/// the ones UEDefDef.OBJECT_STATE documents; no file of the tree gives the others, which are
	/// distinct free bits here and must be matched to the server's.
	/// </summary>
	public enum StateTypes2 : ulong
	{
		STATES2_PATHMOVE = 1UL << 35,		// UEDefDef.OBJECT_STATE.OS_PATH_MOVING, with StateBits.ST_PATH_MOVE_ID
		STATES2_SERVANT = 1UL << 36,		// with StateBits.ST_SERVANT_ID
	}
}
