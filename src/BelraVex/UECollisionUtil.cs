using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// Segment and box tests of the collision code. A "ray" here is a segment: start + delta * t
    /// with t in [0, 1], and the fractions returned are that t.
    /// </summary>
    public static class UECollisionUtil
    {
        /// <summary>
        /// First point where the segment meets the box (mins, maxs). A start inside the box is
        /// itself that point, with fraction 0 and a zero normal; otherwise normal is the outward
        /// normal of the face entered.
        /// </summary>
        public static bool RayToAABB3(Vector3 start, Vector3 delta, Vector3 mins, Vector3 maxs, out Vector3 point, out float fraction, out Vector3 normal)
        {
            point = start;
            fraction = 0.0f;
            normal = Vector3.zero;

            float enter = 0.0f;
            float leave = 1.0f;
            int enterAxis = -1;
            float enterSign = 0.0f;

            for (int axis = 0; axis < 3; ++axis)
            {
                float s = start[axis];
                float d = delta[axis];
                float lo = mins[axis];
                float hi = maxs[axis];

                if (Mathf.Abs(d) < 1e-8f)
                {
                    if (s < lo || s > hi)
                    {
                        return false;
                    }
                    continue;
                }

                float t1 = (lo - s) / d;
                float t2 = (hi - s) / d;
                // t1 is where the segment crosses the min face, t2 the max face.
                float tNear = t1;
                float tFar = t2;
                float sign = -1.0f;
                if (t1 > t2)
                {
                    tNear = t2;
                    tFar = t1;
                    sign = 1.0f;
                }

                if (tNear > enter)
                {
                    enter = tNear;
                    enterAxis = axis;
                    enterSign = sign;
                }
                if (tFar < leave)
                {
                    leave = tFar;
                }
                if (enter > leave)
                {
                    return false;
                }
            }

            fraction = enter;
            point = start + delta * enter;
            if (enterAxis >= 0)
            {
                normal[enterAxis] = enterSign;
            }
            return true;
        }

        /// <summary>
        /// Segment against the triangle (v0, v1, v2). One-sided unless twoSides: only the face
        /// whose normal Cross(v1 - v0, v2 - v0) points against delta is hit.
        /// </summary>
        public static bool RayToTriangle(Vector3 start, Vector3 delta, Vector3 v0, Vector3 v1, Vector3 v2, out Vector3 point, bool twoSides, out float fraction)
        {
            point = Vector3.zero;
            fraction = 0.0f;

            Vector3 e1 = v1 - v0;
            Vector3 e2 = v2 - v0;
            Vector3 normal = Vector3.Cross(e1, e2);
            float dn = Vector3.Dot(delta, normal);
            if (dn == 0.0f || (!twoSides && dn > 0.0f))
            {
                return false;
            }

            float t = Vector3.Dot(v0 - start, normal) / dn;
            if (t < 0.0f || t > 1.0f)
            {
                return false;
            }

            Vector3 p = start + delta * t;
            // Barycentric test of p inside the triangle.
            Vector3 w = p - v0;
            float d00 = Vector3.Dot(e1, e1);
            float d01 = Vector3.Dot(e1, e2);
            float d11 = Vector3.Dot(e2, e2);
            float d20 = Vector3.Dot(w, e1);
            float d21 = Vector3.Dot(w, e2);
            float denom = d00 * d11 - d01 * d01;
            if (denom == 0.0f)
            {
                return false;
            }
            float v = (d11 * d20 - d01 * d21) / denom;
            float u = (d00 * d21 - d01 * d20) / denom;
            if (v < 0.0f || u < 0.0f || u + v > 1.0f)
            {
                return false;
            }

            point = p;
            fraction = t;
            return true;
        }

        /// <summary>
        /// Whether two boxes given by centre and extents overlap (touching counts).
        /// </summary>
        public static bool AABBAABBOverlap(Vector3 center1, Vector3 ext1, Vector3 center2, Vector3 ext2)
        {
            return Mathf.Abs(center1.x - center2.x) <= ext1.x + ext2.x
                && Mathf.Abs(center1.y - center2.y) <= ext1.y + ext2.y
                && Mathf.Abs(center1.z - center2.z) <= ext1.z + ext2.z;
        }
    }
}
