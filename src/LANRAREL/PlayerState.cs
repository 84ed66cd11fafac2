namespace LANRAREL
{
	/// <summary>
	/// Bits of a player's 64-bit state word (PlayerInfoState.state, UEPlayer.States), which
	/// StateBits, StateTypes, StateTypes2, StateTypesEx and PlayerState share. Bits 0-2 and 35 are
	/// the ones UEDefDef.OBJECT_STATE documents; no file of the tree gives the others, which are
	/// distinct free bits here and must be matched to the server's.
	/// </summary>
	public enum PlayerState : ulong
	{
		STATES_IN_TEAM = 1UL << 24,
		STATES_TEAM_LEADER = 1UL << 25,
	}
}
