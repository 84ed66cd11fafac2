
/*
 * Read-only source of a delta time and a real time, both as floats.
 */
namespace BelraVex
{
    public interface IUERealtime
    {
        float DeltaTime { get; }
        float RealTime { get; }
    }

}
