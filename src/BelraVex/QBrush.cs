using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// Builds a CDBrush from a convex hull: the hull's face planes plus the axial bevel planes
    /// (the hull's bounding box faces) that are missing, so that box sweeps stop at the hull's
    /// extent along each axis rather than on the far extension of a slanted face.
    /// </summary>
    public class QBrush
    {
        private const float NORMAL_EPSILON = 0.0001f;

        protected List<Plane> mLstPlane = new List<Plane>();
        protected AABB mAABB = new AABB();
        protected UEDebugAABB mDebug;

        /// <summary>
        /// False when the hull is not a solid (fewer than four faces or vertices).
        /// </summary>
        public bool AddBrushBevels(ConvexData convex)
        {
            mLstPlane.Clear();
            mAABB.Clear();
            if (convex == null || convex.GetFaceNum() < 4 || convex.GetVertexNum() < 4)
            {
                return false;
            }

            for (int i = 0; i < convex.GetVertexNum(); ++i)
            {
                mAABB.AddVertex(convex.GetVertex(i));
            }
            mAABB.CompleteCenterExts();

            for (int i = 0; i < convex.GetFaceNum(); ++i)
            {
                Plane p = convex.GetFacePlane(i);
                mLstPlane.Add(new Plane(p.Normal, p.Dist));
            }

            for (int axis = 0; axis < 3; ++axis)
            {
                for (int dir = -1; dir <= 1; dir += 2)
                {
                    Vector3 normal = Vector3.zero;
                    normal[axis] = dir;
                    if (HasPlane(normal))
                    {
                        continue;
                    }
                    float dist = dir > 0 ? mAABB.Maxs[axis] : -mAABB.Mins[axis];
                    mLstPlane.Add(new Plane(normal, dist));
                }
            }
            return true;
        }

        public void Export(CDBrush brush)
        {
            brush.LstSides.Clear();
            for (int i = 0; i < mLstPlane.Count; ++i)
            {
                brush.LstSides.Add(new Plane(mLstPlane[i].Normal, mLstPlane[i].Dist));
            }
            brush.BoundAABB = new AABB(mAABB);
        }

        public void DebugRender(bool debug)
        {
            if (!debug)
            {
                if (mDebug != null)
                {
                    mDebug.Destroy();
                    mDebug = null;
                }
                return;
            }
            if (mDebug == null)
            {
                mDebug = new UEDebugAABB();
            }
            mDebug.BeginDebug(mAABB);
        }

        public void Update()
        {
            if (mDebug != null)
            {
                mDebug.Update();
            }
        }

        private bool HasPlane(Vector3 normal)
        {
            for (int i = 0; i < mLstPlane.Count; ++i)
            {
                if ((mLstPlane[i].Normal - normal).sqrMagnitude < NORMAL_EPSILON)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
