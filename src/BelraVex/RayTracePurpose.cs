namespace BelraVex
{
    /// <summary>
    /// Why the world is ray traced; each purpose chooses what the trace looks at.
    /// </summary>
    public enum RayTracePurpose
    {
        TRIGGER_MOUSE_CLICK = 0,
        GET_INVISIBLE_BRUSH_NAME = 1,
    }
}
