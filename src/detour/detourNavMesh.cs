namespace detour
{
    /// <summary>
    /// The navigation mesh owns the tile data and frees it when the tile is removed.
    /// </summary>
    public enum dtTileFlags
    {
        DT_TILE_FREE_DATA = 0x01,
    };
    public enum dtPolyTypes
    {
        // The polygon is a standard convex polygon that is part of the surface of the mesh.
        DT_POLYTYPE_GROUND = 0,
        // The polygon is an off-mesh connection consisting of two vertices.
        DT_POLYTYPE_OFFMESH_CONNECTION = 1,
    };

    /// <summary>
    /// Each state is its own bit, tested with bitwise AND.
    /// </summary>
    public enum dtNodeFlags
    {
        DT_NODE_OPEN = 0x01,			///< The node is being considered by the pathfinding algorithm.
        DT_NODE_CLOSED = 0x02,			///< The node has been visited by the pathfinding algorithm.
    }
    /// <summary>
    /// Each flag is its own bit, so one vertex can carry more than one.
    /// </summary>
    public enum dtStraightPathFlags
    {
        DT_STRAIGHTPATH_START = 0x01,				///< The vertex is the start position in the path.
        DT_STRAIGHTPATH_END = 0x02,				///< The vertex is the end position in the path.
        DT_STRAIGHTPATH_OFFMESH_CONNECTION = 0x04	///< The vertex is the start of an off-mesh connection.
    }
}
