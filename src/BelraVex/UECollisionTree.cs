using UnityEngine;
using System.Collections.Generic;


namespace BelraVex
{
    public class UECollisioinTreeNode
    {
        public UECollisioinTreeNode()
        {
            AABB = new AABB();
            AABB.Clear();

            LstCDBrush = new List<CDBrush>();

            Children = new UECollisioinTreeNode[ 8 ];
        }

        public AABB AABB { get; set; }

        public List<CDBrush> LstCDBrush { get; set; }

        public UECollisioinTreeNode[] Children { get; set; }

        public bool Used { get; set; }

        /// <summary>
        /// Only slot 0 is checked, so a node's eight children are expected to be set together or
        /// not at all.
        /// </summary>
        public bool IsLeaf()
        {
            return Children[ 0 ] == null;
        }
    }

    public class UECollisioinMan
    {
        protected UECollisionTree _Tree;
        protected BrushTraceInfo _BrushTrace;
        public bool DebugRender = false;    

        protected UEDebugRender mDebug;

        public UECollisioinMan()
        {
            _Tree = new UECollisionTree();
            _BrushTrace = new BrushTraceInfo();
        }

        public void UnLoad()
        {
            _Tree.Release();

            if (mDebug != null)
            {
                mDebug.Destroy();
                mDebug = null;
            }
        }

        /// <summary>
        /// trace carries the nearest hit reported so far. It is only overwritten when this hit is
        /// closer, so several sources can report into one trace and the nearest wins. The return
        /// value still says whether anything was hit at all.
        /// </summary>
        public bool RayTrace(Vector3 start, Vector3 delta, UERayTrace trace)
        {
            //射线检查
            //UERayTrace派发碰撞的时候的 携带的值
            _BrushTrace.Init(start, delta, Vector3.zero, 0, true);
            bool ret = BrushTrace(_BrushTrace);
            if (ret)
            {
                Vector3 deltahit = delta * _BrushTrace.Fraction;             //碰撞的dTa值
                Vector3 hitpos = start + deltahit;
                if (deltahit.magnitude < trace.traceRt.hitDist)
                {
                    trace.traceRt.hitPos = hitpos;
                    trace.traceRt.hitDist = deltahit.magnitude;
                    trace.traceRt.StartSolid = _BrushTrace.StartSolid;
                    // When the ray starts inside a brush, the previous normal is left in place.
                    if (!_BrushTrace.StartSolid)
                        trace.traceRt.hitNormal = _BrushTrace.ClipPlane.Normal;
                }
            }

            return ret;
        }


        public bool BrushTrace(BrushTraceInfo info)
        {
            return _Tree.BrushTrace(info);
        }

        /// <summary>
        /// Only brushes whose Info is not dynamic are collected from both dictionaries.
        /// </summary>
        public void ResetCollisionMap()
        {
            List<CDBrush> brushes = new List<CDBrush>();

            Dictionary<uint, UETerrData> convexhullDict = BelraVexRoot.Scene.GetTerrDataDict(TERRAINDATA_TYPE.CONVEX_HULL);
            if (convexhullDict != null)
            {
                Dictionary<uint, UETerrData>.Enumerator itr = convexhullDict.GetEnumerator();
                while (itr.MoveNext())
                {
                    UECollide convex = itr.Current.Value as UECollide;
                    if (convex != null && !convex.Info.IsDynamic)
                    {
                        brushes.AddRange(convex.LstBrush);
                    }
                }
            }

            Dictionary<uint, UETerrData> staticConvexHullDict = BelraVexRoot.Scene.GetTerrDataDict(TERRAINDATA_TYPE.DYN_CONVEX_DATA);
            if (staticConvexHullDict != null)
            {
                Dictionary<uint, UETerrData>.Enumerator itr = staticConvexHullDict.GetEnumerator();
                while (itr.MoveNext())
                {
                    UEDynCollideData convex = itr.Current.Value as UEDynCollideData;
                    if (convex != null && !convex.Info.IsDynamic)
                    {
                        brushes.AddRange(convex.LstBrush);
                    }
                }
            }

            // With no brushes, the tree is not rebuilt and keeps whatever it held before.
            if (brushes.Count == 0)
                return;


            _Tree.Build(brushes, 16, 16);
        }

        public void Update()
        {
            if (mDebug != null)
            {
                mDebug.Update();
            }
        }
    }
}
