using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// A convex collision brush: the solid behind all of its side planes (normals point out).
    /// Trace sweeps a BrushTraceInfo's box against it, each side pushed out by the box's extents
    /// along that side's normal. File layout (Save and Load): uint Flags, AABB (mins, maxs),
    /// int side count, then per side the normal (3 singles) and the distance (single).
    /// </summary>
    public class CDBrush
    {
        /// <summary>
        /// How far a hit stops in front of the plane, so a box resting on a side starts outside.
        /// </summary>
        public const float TRACE_EPSILON = 0.001f;

        public CDBrush()
        {
            BoundAABB = new AABB();
            LstSides = new List<Plane>();
        }

        public AABB BoundAABB { get; set; }

        public List<Plane> LstSides { get; set; }

        /// <summary>
        /// Kind bits of the brush; a trace reports them as HitFlags and skips brushes whose bits
        /// are in its check mask.
        /// </summary>
        public uint Flags { get; set; }

        public bool Load(UEBinaryFile fs)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }
            try
            {
                Flags = fs.Reader.ReadUInt32();
                BoundAABB = EditSLBinary.LoadAABB(fs);
                int sideCount = fs.Reader.ReadInt32();
                if (sideCount < 0)
                {
                    return false;
                }
                LstSides.Clear();
                for (int i = 0; i < sideCount; ++i)
                {
                    Vector3 normal = EditSLBinary.LoadVector3(fs);
                    float dist = fs.Reader.ReadSingle();
                    LstSides.Add(new Plane(normal, dist));
                }
            }
            catch (EndOfStreamException)
            {
                return false;
            }
            return true;
        }

        public bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }
            fs.Writer.Write(Flags);
            EditSLBinary.SaveAABB(fs, BoundAABB);
            fs.Writer.Write(LstSides.Count);
            for (int i = 0; i < LstSides.Count; ++i)
            {
                EditSLBinary.SaveVector3(fs, LstSides[i].Normal);
                fs.Writer.Write(LstSides[i].Dist);
            }
            return true;
        }

        /// <summary>
        /// Writes this brush's own result into info (the caller keeps the nearest over several
        /// brushes) and returns true on a hit. A start inside the brush is a hit at fraction 0
        /// with StartSolid set, and AllSolid too when the end is inside as well; the clip plane is
        /// then the side the start is nearest to leaving through.
        /// </summary>
        public bool Trace(BrushTraceInfo info)
        {
            if ((Flags & info.CheckFlag) != 0 || LstSides.Count == 0)
            {
                return false;
            }

            if (!UECollisionUtil.AABBAABBOverlap(BoundAABB.Center, BoundAABB.Extents, info.Bound.Center, info.Bound.Extents))
            {
                return false;
            }

            Vector3 start = info.Start;
            Vector3 end = info.Start + info.Delta;
            Vector3 ext = info.Extents;

            float enterFrac = -1.0f;
            float leaveFrac = 1.0f;
            int clipIdx = -1;
            int nearestIdx = 0;
            float nearestDist = float.MinValue;
            bool startOut = false;
            bool getOut = false;

            for (int i = 0; i < LstSides.Count; ++i)
            {
                Plane side = LstSides[i];
                Vector3 n = side.Normal;
                float offset = Mathf.Abs(n.x) * ext.x + Mathf.Abs(n.y) * ext.y + Mathf.Abs(n.z) * ext.z;
                float dist = side.Dist + offset;

                float d1 = Vector3.Dot(n, start) - dist;
                float d2 = Vector3.Dot(n, end) - dist;

                if (d1 > nearestDist)
                {
                    nearestDist = d1;
                    nearestIdx = i;
                }
                if (d2 > 0)
                {
                    getOut = true;
                }
                if (d1 > 0)
                {
                    startOut = true;
                }

                // Outside this side at both ends (or moving away from it): the sweep never enters.
                if (d1 > 0 && (d2 >= TRACE_EPSILON || d2 >= d1))
                {
                    return false;
                }

                if (d1 <= 0 && d2 <= 0)
                {
                    continue;
                }

                if (d1 > d2)
                {
                    // Entering through this side.
                    float f = (d1 - TRACE_EPSILON) / (d1 - d2);
                    if (f < 0)
                    {
                        f = 0;
                    }
                    if (f > enterFrac)
                    {
                        enterFrac = f;
                        clipIdx = i;
                    }
                }
                else
                {
                    // Leaving through this side.
                    float f = (d1 + TRACE_EPSILON) / (d1 - d2);
                    if (f > 1)
                    {
                        f = 1;
                    }
                    if (f < leaveFrac)
                    {
                        leaveFrac = f;
                    }
                }
            }

            if (!startOut)
            {
                SetResult(info, 0.0f, true, !getOut, nearestIdx);
                return true;
            }

            if (enterFrac < leaveFrac && enterFrac > -1.0f && clipIdx >= 0)
            {
                SetResult(info, Mathf.Max(enterFrac, 0.0f), false, false, clipIdx);
                return true;
            }

            return false;
        }

        private void SetResult(BrushTraceInfo info, float fraction, bool startSolid, bool allSolid, int sideIdx)
        {
            info.Fraction = fraction;
            info.StartSolid = startSolid;
            info.AllSolid = allSolid;
            info.ClipPlaneIdx = sideIdx;
            info.HitFlags = Flags;
            if (info.ClipPlane == null)
            {
                info.ClipPlane = new Plane();
            }
            info.ClipPlane.Normal = LstSides[sideIdx].Normal;
            info.ClipPlane.Dist = LstSides[sideIdx].Dist;
        }
    }
}
