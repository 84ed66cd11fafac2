/*
 * Shows a box as a debug line: BeginDebug builds the UEDebugRender once and fills it, SetAABB
 * rewrites its points, Update pushes them to the line, and Destroy frees it so a later BeginDebug
 * builds a new one.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// Draws the twelve edges of a box as one debug polyline.
    /// </summary>
    public class UEDebugAABB
    {
        private UEDebugRender mRender;

        public void BeginDebug(AABB aabb)
        {
            if (mRender == null)
            {
                mRender = new UEDebugRender();
                mRender.CreateLineRender();
            }
            SetAABB(aabb);
        }

        public void SetAABB(AABB aabb)
        {
            // Before BeginDebug or after Destroy there is nothing to draw into, so the box is
            // ignored.
            if (mRender == null)
            {
                return;
            }
            // With center (0,0,0) and extents (1,2,3), v[0] is (-1,-2,-3) and v[6] is (1,2,3).
            Vector3 c = aabb.Center;
            Vector3 e = aabb.Extents;
            // Corners: bottom face 0..3, top face 4..7, walked so that one line covers every edge.
            Vector3[] v = new Vector3[8];
            v[0] = c + new Vector3(-e.x, -e.y, -e.z);
            v[1] = c + new Vector3(e.x, -e.y, -e.z);
            v[2] = c + new Vector3(e.x, -e.y, e.z);
            v[3] = c + new Vector3(-e.x, -e.y, e.z);
            v[4] = c + new Vector3(-e.x, e.y, -e.z);
            v[5] = c + new Vector3(e.x, e.y, -e.z);
            v[6] = c + new Vector3(e.x, e.y, e.z);
            v[7] = c + new Vector3(-e.x, e.y, e.z);
            // Sixteen points give fifteen segments; the verticals 1-5, 2-6 and 3-7 are walked up
            // and back down, so all twelve edges appear.
            int[] path = { 0, 1, 2, 3, 0, 4, 5, 1, 5, 6, 2, 6, 7, 3, 7, 4 };
            // Clearing first lets SetPoint append each index in turn, leaving exactly 16 points.
            mRender.PosList.Clear();
            for (int i = 0; i < path.Length; ++i)
            {
                mRender.SetPoint(i, v[path[i]]);
            }
        }

        public void Update()
        {
            if (mRender != null)
            {
                mRender.Update();
            }
        }

        public void Destroy()
        {
            if (mRender != null)
            {
                mRender.Destroy();
                mRender = null;
            }
        }
    }
}
