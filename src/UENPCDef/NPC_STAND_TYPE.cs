namespace UENPCDef
{
    /// <summary>
    /// How a monster or mount model stands, the stand_type of its config; 0 (not listed) stands on
    /// the ground.
    /// </summary>
    public enum NPC_STAND_TYPE
    {
        NST_FLY = 1,    //飞行
    }
}
