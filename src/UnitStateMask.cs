/// <summary>
/// Bits of an object's 64-bit state word (States) that hide its head name. US_RIDING is the
/// riding bit of LANRAREL.StateTypes; US_ENCHANT, the enchanted state of an NPC, takes a bit no
/// file of the tree gives otherwise and must be matched to the server's.
/// </summary>
public enum UnitStateMask : ulong
{
    US_RIDING = 1UL << 9,
    US_ENCHANT = 1UL << 24,
}
