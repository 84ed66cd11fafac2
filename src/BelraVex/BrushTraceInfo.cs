using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// One sweep of a box (or of a point when IsPoint) from Start along Delta, and its result.
    /// Fraction is the part of Delta travelled before the first contact (1 when nothing is hit);
    /// ClipPlane, ClipPlaneIdx and HitFlags describe the side and the brush that stopped it.
    /// </summary>
    public class BrushTraceInfo
    {
        public BrushTraceInfo()
        {
            Bound = new AABB();
            ClipPlane = new Plane();
            Fraction = 1.0f;
        }

        public Vector3 Start { get; set; }

        public Vector3 Delta { get; set; }

        /// <summary>
        /// Half size of the swept box; zero for a ray.
        /// </summary>
        public Vector3 Extents { get; set; }

        /// <summary>
        /// Brushes whose flags share a bit with this mask are passed through.
        /// </summary>
        public uint CheckFlag { get; set; }

        public bool IsPoint { get; set; }

        /// <summary>
        /// The box covering the whole sweep, for quick rejection of far brushes.
        /// </summary>
        public AABB Bound { get; set; }

        public float Fraction { get; set; }

        public bool StartSolid { get; set; }

        public bool AllSolid { get; set; }

        public Plane ClipPlane { get; set; }

        public int ClipPlaneIdx { get; set; }

        public uint HitFlags { get; set; }

        public void Init(Vector3 start, Vector3 delta, Vector3 ext, uint checkFlag, bool isPoint)
        {
            Start = start;
            Delta = delta;
            IsPoint = isPoint;
            Extents = isPoint ? Vector3.zero : ext;
            CheckFlag = checkFlag;

            Bound.Clear();
            Vector3 end = start + delta;
            Bound.AddVertex(start - Extents);
            Bound.AddVertex(start + Extents);
            Bound.AddVertex(end - Extents);
            Bound.AddVertex(end + Extents);
            Bound.CompleteCenterExts();

            Fraction = 1.0f;
            StartSolid = false;
            AllSolid = false;
            ClipPlaneIdx = -1;
            HitFlags = 0;
            ClipPlane.Normal = Vector3.zero;
            ClipPlane.Dist = 0;
        }
    }
}
