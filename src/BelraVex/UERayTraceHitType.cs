namespace BelraVex
{
    /// <summary>
    /// hitEntity codes of the scene itself. A tap that hits either is a tap on the ground
    /// (UEHostPlayer tests hitEntity 1 and 2); objects report their own codes (4 an NPC).
    /// </summary>
    public enum UERayTraceHitType
    {
        UERTHT_TERRAIN = 1,
        UERTHT_SCENE_OBJECT = 2,
    }
}
