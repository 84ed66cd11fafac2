namespace UEPlayerDef
{
    /// <summary>
    /// Profession ids as DataDef.PROF_* gives them; PP_OPTICS is the dual-wielding profession
    /// (DataDef.PROF_DEMON), the one that holds a weapon in each hand.
    /// </summary>
    public enum PlayerProfession
    {
        PP_OPTICS = 2,
    }
}
