using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// A collision plane: points p with Vector3.Dot(Normal, p) == Dist lie on it, and the normal
    /// points out of the solid it bounds.
    /// </summary>
    public class Plane
    {
        public Vector3 Normal;
        public float Dist;

        public Plane()
        {
        }

        public Plane(Vector3 normal, float dist)
        {
            Normal = normal;
            Dist = dist;
        }

        /// <summary>
        /// Signed distance of pos from the plane, positive on the normal's side.
        /// </summary>
        public float DistTo(Vector3 pos)
        {
            return Vector3.Dot(Normal, pos) - Dist;
        }

        /// <summary>
        /// The foot of pos on the plane (pos moved along the normal onto it).
        /// </summary>
        public Vector3 GetPorjectPos(Vector3 pos)
        {
            return pos - Normal * DistTo(pos);
        }
    }
}
