/// <summary>
/// Bits of a player's 64-bit state word that say which optional fields follow it in
/// PlayerInfoState (read in the order of the bits). The word is shared with LANRAREL.StateTypes,
/// StateTypes2, StateTypesEx and PlayerState; ST_PATH_MOVE_ID is UEDefDef.OBJECT_STATE's
/// OS_PATH_MOVING. No file of the tree gives the other bits, which are distinct free bits here and
/// must be matched to the server's.
/// </summary>
public enum StateBits : ulong
{
    ST_ID_CHANGED = 1UL << 4,
    ST_EMOTE = 1UL << 5,
    ST_LEAGUE = 1UL << 6,
    ST_EFFECT = 1UL << 7,
    ST_AEROCRAFT = 1UL << 8,
    ST_RIDING = 1UL << 9,
    ST_BIND = 1UL << 10,
    ST_SHOW_TITLE = 1UL << 11,
    ST_FOLLOW_EXTEND_ID = 1UL << 12,
    ST_SPOUSE_ID = 1UL << 13,
    ST_DOCTOR_PLAYER_ID = 1UL << 14,
    ST_PATH_MOVE_ID = 1UL << 35,
    ST_WINGID = 1UL << 15,
    ST_HOME_SERVER_ID = 1UL << 16,
    ST_HOOK_ID = 1UL << 17,
    ST_VIP_LEVEL = 1UL << 18,
    ST_SHIELD = 1UL << 19,
    ST_SERVANT_ID = 1UL << 36,
}
