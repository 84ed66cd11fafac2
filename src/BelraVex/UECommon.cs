namespace BelraVex
{
    /// <summary>
    /// Constants shared by the engine and the game.
    /// </summary>
    public static class UECommon
    {
        public const uint TIME_MS_PER_SECOND = 1000;
    }
}
