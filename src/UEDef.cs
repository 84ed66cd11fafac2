/// <summary>
/// Game definitions shared by the object classes.
/// </summary>
public class UEDef
{
    /// <summary>
    /// Indices into the name colours of the client special config (ObjNameClrs, in the order it
    /// reads them: default, monster lower / equal / higher level, monster dead, host, other
    /// player, player dead, enemy camp, neutral camp, provoke, own league war, other league war).
    /// HIGHLEVEL and LOWLEVEL are the host's side: a monster 20 levels below the host shows the
    /// low-level monster colour.
    /// </summary>
    public enum OBJ_NAME_COLOR_TYPE
    {
        OBJ_NAME_COLOR_SELF = 0,
        OBJ_NAME_COLOR_LOWLEVEL = 3,
        OBJ_NAME_COLOR_SAMELEVEL = 2,
        OBJ_NAME_COLOR_HIGHLEVEL = 1,
        OBJ_NAME_COLOR_DEATH = 4,
        OBJ_NAME_COLOR_OTHER_PLAYER = 6,
        OBJ_NAME_COLOR_CAMP_OTHER = 12,
    }
}
