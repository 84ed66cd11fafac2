using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// Axis-aligned box kept two ways: Mins/Maxs and Center/Extents (half sizes). AddVertex only
    /// grows Mins/Maxs, so callers finish with CompleteCenterExts; Merge completes both. A cleared
    /// box has Mins above Maxs, so it holds nothing until a vertex or a box is added.
    /// </summary>
    public class AABB
    {
        private const float CLEAR_LIMIT = 999999.0f;

        public Vector3 Center;
        public Vector3 Extents;
        public Vector3 Mins;
        public Vector3 Maxs;

        public AABB()
        {
            Clear();
        }

        public AABB(AABB aabb)
        {
            Center = aabb.Center;
            Extents = aabb.Extents;
            Mins = aabb.Mins;
            Maxs = aabb.Maxs;
        }

        public AABB(Vector3 mins, Vector3 maxs)
        {
            Mins = mins;
            Maxs = maxs;
            CompleteCenterExts();
        }

        public void Clear()
        {
            Mins = new Vector3(CLEAR_LIMIT, CLEAR_LIMIT, CLEAR_LIMIT);
            Maxs = new Vector3(-CLEAR_LIMIT, -CLEAR_LIMIT, -CLEAR_LIMIT);
            Center = Vector3.zero;
            Extents = Vector3.zero;
        }

        public void AddVertex(Vector3 v)
        {
            Mins = Vector3.Min(Mins, v);
            Maxs = Vector3.Max(Maxs, v);
        }

        public void Merge(AABB aabb)
        {
            Mins = Vector3.Min(Mins, aabb.Mins);
            Maxs = Vector3.Max(Maxs, aabb.Maxs);
            CompleteCenterExts();
        }

        public void CompleteMinsMaxs()
        {
            Mins = Center - Extents;
            Maxs = Center + Extents;
        }

        public void CompleteCenterExts()
        {
            Center = (Mins + Maxs) * 0.5f;
            Extents = Maxs - Center;
        }
    }
}
