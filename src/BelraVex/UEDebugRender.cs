using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// A debug polyline: the points in PosList drawn by one LineRenderer, pushed to it on Update.
    /// </summary>
    public class UEDebugRender
    {
        protected GameObject mLineObj;
        protected LineRenderer mLine;

        public UEDebugRender()
        {
            PosList = new List<Vector3>();
        }

        public List<Vector3> PosList { get; private set; }

        /// <summary>
        /// Whether the debug bit flag is set in the debug mask.
        /// </summary>
        public static bool IsDebug(int debugMask, DEBUG_FLAG flag)
        {
            return (debugMask & (int)flag) != 0;
        }

        public void CreateLineRender()
        {
            if (mLineObj != null)
            {
                return;
            }
            mLineObj = new GameObject("UEDebugRender");
            mLine = mLineObj.AddComponent<LineRenderer>();
        }

        /// <summary>
        /// Sets point index, growing the list (with copies of the new point) when index is past
        /// its end.
        /// </summary>
        public void SetPoint(int index, Vector3 pos)
        {
            while (PosList.Count <= index)
            {
                PosList.Add(pos);
            }
            PosList[index] = pos;
        }

        public void Update()
        {
            if (mLine == null)
            {
                return;
            }
            mLine.positionCount = PosList.Count;
            for (int i = 0; i < PosList.Count; ++i)
            {
                mLine.SetPosition(i, PosList[i]);
            }
        }

        public void Destroy()
        {
            if (mLineObj != null)
            {
                Object.Destroy(mLineObj);
            }
            mLineObj = null;
            mLine = null;
            PosList.Clear();
        }
    }
}
