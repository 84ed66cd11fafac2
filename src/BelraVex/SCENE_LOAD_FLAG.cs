namespace BelraVex
{
    /// <summary>
    /// Bit numbers of a scene's load progress (UEScene mLoadFlag), in the order of SceneLoadFlag;
    /// CACHE is the precache bit. ALL_FLAG counts the bits a loaded scene has set.
    /// </summary>
    public enum SCENE_LOAD_FLAG
    {
        SCENE = 0,
        HEIGHTMAP,
        CONVEX,
        NAVMESH,
        BEZIER,
        REGION,
        DYNOBJ,
        CACHE,
        ALL_FLAG,
    }
}
