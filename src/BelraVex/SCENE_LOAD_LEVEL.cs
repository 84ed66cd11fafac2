namespace BelraVex
{
    /// <summary>
    /// The resource loading levels a scene load looks at, named for the scene: NONE is a device that
    /// loads everything at once, BASE_RES one that loads its base resources slowly (low memory).
    /// </summary>
    public static class SCENE_LOAD_LEVEL
    {
        public const RESOURCE_LOADING_LEVEL NONE = RESOURCE_LOADING_LEVEL.FASTEST;
        public const RESOURCE_LOADING_LEVEL BASE_RES = RESOURCE_LOADING_LEVEL.SLOW;
    }
}
