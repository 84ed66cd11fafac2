/// <summary>
/// Slots of the regeneration arrays (UEHostDef.HostProp.hpGen and the like): the amount every
/// interval in combat, and the per-ten-thousand rate.
/// </summary>
public enum GEN_IN_COMBAT
{
    ON_INTERVAL = 0,
    ON_INTERVAL_IN_PER = 1,
}
