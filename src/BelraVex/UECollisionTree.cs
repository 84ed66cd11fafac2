/*
 * Builds an octree over the scene's static collision brushes and traces rays or swept boxes
 * against it, keeping the nearest hit. UECollisioinMan gathers non-dynamic brushes from two
 * terrain-data dictionaries of BelraVexRoot.Scene in ResetCollisionMap, hands them to
 * UECollisionTree.Build, and routes traces through BrushTrace. A trace tests each node's merged
 * box against the trace bound before descending, and only the best leaf result is copied back into
 * the caller's BrushTraceInfo.
 */
using UnityEngine;
using System.Collections.Generic;


namespace BelraVex
{
    /// <summary>
    /// Tree node whose AABB is the merged bound of all brushes beneath it; once a node is split,
    /// its brushes live only in its children.
    /// </summary>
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

        /// <summary>
        /// Set when the node had any brushes at build time; TraceNode skips nodes without it.
        /// </summary>
        public bool Used { get; set; }

        /// <summary>
        /// BuildNode fills either all eight children or none, so checking the first is enough.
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
            // _BrushTrace is reused by every RayTrace call.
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
        /// Folds a hit into trace only when it is nearer than trace.traceRt.hitDist, so several
        /// calls sharing one UERayTrace keep the nearest hit overall.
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
                // Example: a delta of length 20 and fraction 0.5 give a hit distance of 10, which
                // replaces a stored hitDist of 15 but not one of 8.
                if (deltahit.magnitude < trace.traceRt.hitDist)
                {
                    trace.traceRt.hitPos = hitpos;
                    trace.traceRt.hitDist = deltahit.magnitude;
                    trace.traceRt.StartSolid = _BrushTrace.StartSolid;
                    // For a trace that starts inside a brush no normal is taken, and hitNormal
                    // keeps its earlier value.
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
        /// Rebuilds the tree from the current scene, taking only entries whose Info.IsDynamic is
        /// false, from both the convex hull and the dynamic convex data dictionaries.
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

            // With no brushes, the tree is released and not rebuilt.
            if (brushes.Count == 0)
            {
                _Tree.Release();
                return;
            }


            // Max depth 16 and at most 16 brushes per leaf before a split.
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

    /// <summary>
    /// Octree over the static brushes. Each brush sits in the octant that holds its bound's
    /// centre, and every node's box is the merged bound of the brushes below it, so a trace only
    /// descends into nodes its sweep can reach.
    /// </summary>
    public class UECollisionTree
    {
        protected UECollisioinTreeNode _Root;

        public UECollisionTree()
        {
        }

        /// <summary>
        /// Replaces the tree. A node is split into eight while it holds more than leafBrushNum
        /// brushes and is less than maxDepth deep.
        /// </summary>
        public void Build(List<CDBrush> lstBrush, int maxDepth, int leafBrushNum)
        {
            Release();
            _Root = new UECollisioinTreeNode();
            // The root takes a copy of the list's entries, so later edits to lstBrush itself do
            // not change the tree.
            _Root.LstCDBrush.AddRange(lstBrush);
            BuildNode(_Root, 0, maxDepth, leafBrushNum);
        }

        public void Release()
        {
            _Root = null;
        }

        /// <summary>
        /// Keeps the nearest hit of all brushes in info, as UECDBrushMan.TraceCDBrush does, and
        /// returns whether anything was hit.
        /// </summary>
        public bool BrushTrace(BrushTraceInfo info)
        {
            if (_Root == null)
            {
                return false;
            }

            // Scratch record for the nearest hit, starting high at 100. Each brush.Trace
            // overwrites info, so the best result is copied back only at the end, HitFlags
            // included.
            BrushTraceInfo best = new BrushTraceInfo();
            best.Fraction = 100;
            bool hasHit = TraceNode(_Root, info, best);
            if (hasHit)
            {
                info.StartSolid = best.StartSolid;
                info.AllSolid = best.AllSolid;
                info.ClipPlaneIdx = best.ClipPlaneIdx;
                info.HitFlags = best.HitFlags;
                info.Fraction = best.Fraction;
                info.ClipPlane.Normal = best.ClipPlane.Normal;
                info.ClipPlane.Dist = best.ClipPlane.Dist;
            }
            return hasHit;
        }

        protected void BuildNode(UECollisioinTreeNode node, int depth, int maxDepth, int leafBrushNum)
        {
            // An empty node keeps a cleared box and gets Used false.
            node.AABB.Clear();
            for (int i = 0; i < node.LstCDBrush.Count; ++i)
            {
                node.AABB.Merge(node.LstCDBrush[i].BoundAABB);
            }
            node.Used = node.LstCDBrush.Count > 0;

            // The root is depth 0, so with maxDepth 16 no node sits more than 16 levels below it.
            if (node.LstCDBrush.Count <= leafBrushNum || depth >= maxDepth)
            {
                return;
            }

            // The split is about the centre of the merged box, not of the parent's octant.
            Vector3 center = node.AABB.Center;
            UECollisioinTreeNode[] children = new UECollisioinTreeNode[8];
            for (int k = 0; k < 8; ++k)
            {
                children[k] = new UECollisioinTreeNode();
            }
            for (int i = 0; i < node.LstCDBrush.Count; ++i)
            {
                CDBrush brush = node.LstCDBrush[i];
                Vector3 c = brush.BoundAABB.Center;
                // Bit 0 is x, bit 1 is y and bit 2 is z, with >= going to the high side; with
                // centre (0,0,0), a brush centred at (1,-2,3) goes to child 1|0|4 = 5.
                int k = (c.x >= center.x ? 1 : 0) | (c.y >= center.y ? 2 : 0) | (c.z >= center.z ? 4 : 0);
                children[k].LstCDBrush.Add(brush);
            }

            // All brushes in one octant: splitting would not separate them.
            for (int k = 0; k < 8; ++k)
            {
                if (children[k].LstCDBrush.Count == node.LstCDBrush.Count)
                {
                    return;
                }
            }

            // The brushes now live in the children, so an inner node holds none and only leaves
            // trace brushes.
            node.LstCDBrush.Clear();
            for (int k = 0; k < 8; ++k)
            {
                node.Children[k] = children[k];
                BuildNode(children[k], depth + 1, maxDepth, leafBrushNum);
            }
        }

        protected bool TraceNode(UECollisioinTreeNode node, BrushTraceInfo info, BrushTraceInfo best)
        {
            if (!node.Used)
            {
                return false;
            }
            // Rays are also tested with info.Bound here, and a miss rules out the whole subtree.
            if (!UECollisionUtil.AABBAABBOverlap(node.AABB.Center, node.AABB.Extents, info.Bound.Center, info.Bound.Extents))
            {
                return false;
            }

            bool hasHit = false;
            if (node.IsLeaf())
            {
                for (int i = 0; i < node.LstCDBrush.Count; ++i)
                {
                    CDBrush brush = node.LstCDBrush[i];
                    if (brush == null || !brush.Trace(info))
                    {
                        continue;
                    }
                    // Only a strictly smaller fraction counts, so equal fractions keep the brush
                    // found first, and there is no early stop at fraction 0.
                    if (info.Fraction < best.Fraction)
                    {
                        best.StartSolid = info.StartSolid;
                        best.AllSolid = info.AllSolid;
                        best.ClipPlaneIdx = info.ClipPlaneIdx;
                        best.HitFlags = info.HitFlags;
                        best.Fraction = info.Fraction;
                        best.ClipPlane.Normal = info.ClipPlane.Normal;
                        best.ClipPlane.Dist = info.ClipPlane.Dist;
                        hasHit = true;
                    }
                }
                // Returns true only if this subtree improved best, not on every hit.
                return hasHit;
            }

            // A brush's bound can stick out of its octant, so sibling boxes may overlap; every
            // child is visited and tested against its own box.
            for (int k = 0; k < node.Children.Length; ++k)
            {
                if (node.Children[k] != null && TraceNode(node.Children[k], info, best))
                {
                    hasHit = true;
                }
            }
            return hasHit;
        }
    }
}
