namespace UEPlayerDef
{
    /// <summary>
    /// hitEntity code a ray trace reports for a player; the scene reports 1 and 2
    /// (BelraVex.UERayTraceHitType) and an NPC 4.
    /// </summary>
    public enum SCENE_ENTITY_TYPE
    {
        PLAYER = 3,
    }
}
