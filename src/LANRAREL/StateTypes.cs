namespace LANRAREL
{
	/// <summary>
	/// Bits of a player's 64-bit state word (PlayerInfoState.state, UEPlayer.States), which
	/// StateBits, StateTypes, StateTypes2, StateTypesEx and PlayerState share. Bits 0-2 and 35 are
	/// the ones UEDefDef.OBJECT_STATE documents; no file of the tree gives the others, which are
	/// distinct free bits here and must be matched to the server's.
	/// </summary>
	public enum StateTypes : ulong
	{
		STATE_DEATH = 1UL << 0,
		STATE_CHANGE_SHAPE = 1UL << 1,
		STATE_BATTLE_INVADER = 1UL << 2,
		STATE_IN_LEAGUE = 1UL << 6,			// with StateBits.ST_LEAGUE
		STATE_RIDING = 1UL << 9,			// with StateBits.ST_RIDING
		STATE_BATTLE_DEFENDER = 1UL << 20,
		STATE_BATTLE_ARENA = 1UL << 21,
		STATE_TEAM_FOLLOW = 1UL << 22,
		STATE_WINGFLYING = 1UL << 23,
	}
}
