/*
 * Wraps a Detour navigation mesh and its query object to answer pathfinding, height, walkability
 * and raycast questions asked in Unity coordinates. LoadNavMesh must succeed before any query;
 * UnLoadNavMesh and OnLeave drop both objects again. Every query that takes a sender picks a
 * filter the same way: the shared mFilter when the sender is null, otherwise a clone whose include
 * flags are the sender's ability flags and whose exclude flags are all other bits. Positions cross
 * the boundary by swapping x and z in both directions. Results come back as integer status codes
 * rather than exceptions.
 */
using System;

namespace BelraVex
{
    [UEEditorField(UEEditorFieldTypes.UnEditable)]
    public class UEDetourMan
    {
        /** Path search succeeded */
        public const int DT_SUCCESS = 0;
        /** Value returned by #dtNavMeshQuery::findPath if a start position cannot be found. */
        public const int DT_ERR_NO_NEAR_START = -1;
        /** 找到目的地最近节点失败 */
        public const int DT_ERR_NO_NEAR_END = -2;
        /** 返回路径为零 */
        public const int DT_ERR_NO_PATH = -3;
        /** NAV mesh error */
        public const int DT_ERR_NO_MESH = -4;
        /** Maximum number of nodes used in search */
        const int MAX_NODE = 4096;

        /// <summary>
        /// Bit flags for polygons; BLOCK1 to BLOCK5 use bits 5 to 9, and ALL sets all 16 bits,
        /// matching the UInt16 casts used when filters are built.
        /// </summary>
        public enum SamplePolyFlags
        {
            SAMPLE_POLYFLAGS_WALK = (1 << 0),      // Ability to walk (ground, grass, road)
            SAMPLE_POLYFLAGS_SWIM = (1 << 1),      // Ability to swim (water).
            SAMPLE_POLYFLAGS_DOOR = (1 << 2),      // Ability to move through doors.
            SAMPLE_POLYFLAGS_JUMP = (1 << 3),      // Ability to jump.
            SAMPLE_POLYFLAGS_DISABLED = (1 << 4),     // Disabled polygon
			SAMPLE_POLYFLAGS_BLOCK1 = (1 << 5),
			SAMPLE_POLYFLAGS_BLOCK2 = (1 << 6),
			SAMPLE_POLYFLAGS_BLOCK3 = (1 << 7),
			SAMPLE_POLYFLAGS_BLOCK4 = (1 << 8),
			SAMPLE_POLYFLAGS_BLOCK5 = (1 << 9),
            SAMPLE_POLYFLAGS_ALL = 0xffff   // All abilities.
        };

        /// <summary>
        /// Values run from 0 to 5 and are used directly as area indexes when the constructor sets
        /// area costs.
        /// </summary>
        public enum SamplePolyAreas
        {
            SAMPLE_POLYAREA_GROUND,
			SAMPLE_POLYAREA_WATER,
			SAMPLE_POLYAREA_ROAD,
			SAMPLE_POLYAREA_DOOR,
            SAMPLE_POLYAREA_GRASS,
            SAMPLE_POLYAREA_JUMP
        };

        /// <summary>
        /// Result buffer for a straight path; straightPath stores up to 512 points as consecutive
        /// x, y, z triples in Detour order, so point i starts at index i * 3.
        /// </summary>
        public class NavPath
        {
            public const int MAX_POLYS = 512;

	        /** 返回点的数量 */
	        public int		straightPathCount = 0;
	        /** 开始路径插值 */
	        public float[]	startPos = new float[3];
	        /** 最终路径插值 */
	        public float[]	endPos = new float[3];
	        /** 返回路径 */
	        public float[]	straightPath = new float[512 * 3];
	        /** 路径属性 */
	        public byte[]	straightPathFlags = new byte[512];
	        /** 路径上经过的对象 */
	        public uint[]	straightPathPolys = new uint[512];

        }

        /// <summary>
        /// Both stay null until LoadNavMesh runs and become null again after UnLoadNavMesh.
        /// </summary>
        detour.dtNavMesh	navMesh;
        detour.dtNavMeshQuery navQuery;
        detour.dtQueryFilter		mFilter;

        /// <summary>
        /// Half extents of the search box that Raycast uses to find its start polygon.
        /// </summary>
        float[] polyPickExt;

        /// <summary>
        /// Costs multiply travel distance per area, so one unit across water weighs as much as ten
        /// units of ground, and one unit of grass as much as two.
        /// </summary>
        public UEDetourMan()
        {
            //setup filter
            mFilter = new detour.dtQueryFilter();
            //all
	        mFilter.setIncludeFlags(0xffff);

	        mFilter.setAreaCost((int)SamplePolyAreas.SAMPLE_POLYAREA_GROUND, 1.0f);
	        mFilter.setAreaCost((int)SamplePolyAreas.SAMPLE_POLYAREA_WATER, 10.0f);
	        mFilter.setAreaCost((int)SamplePolyAreas.SAMPLE_POLYAREA_ROAD, 1.0f);
	        mFilter.setAreaCost((int)SamplePolyAreas.SAMPLE_POLYAREA_DOOR, 1.0f);		
	        mFilter.setAreaCost((int)SamplePolyAreas.SAMPLE_POLYAREA_GRASS, 2.0f);
	        mFilter.setAreaCost((int)SamplePolyAreas.SAMPLE_POLYAREA_JUMP, 1.5f);

            // Copies the values into a separate array, so changing polyPickExt leaves DT_EXTEND as
            // it is.
            polyPickExt = new float[] { DT_EXTEND[0], DT_EXTEND[1], DT_EXTEND[2] };
        }

        /// <summary>
        /// Default half extents in Detour order; y is vertical in both systems, so the search
        /// reaches 4 units up and down and 2 units horizontally.
        /// </summary>
        static readonly float[] DT_EXTEND = new float[3] { 2, 4, 2 };//Extended Polyline Length

        internal bool LoadNavMesh(byte[] data)
        {
            // Empty or missing data returns false and leaves any previously loaded mesh and query
            // in place.
            if (data == null || data.Length == 0)
            {
                UELogMan.LogWarning("invalid mesh data", LoggerFile.LF_DEFAULT);
                return false;
            }

            // A successful call replaces both objects, so a second load discards the first mesh.
            navMesh = new detour.dtNavMesh();
            navMesh.load(data);

            navQuery = new detour.dtNavMeshQuery();
            // MAX_NODE sets the size of the query's node pool used by the path search.
            navQuery.init(navMesh, MAX_NODE);

            return true;
        }

        internal void UnLoadNavMesh()
        {
            // After this FindStraightPath returns DT_ERR_NO_MESH.
            navMesh = null;
            navQuery = null;
        }

        /// <summary>
        /// 取2点的最短路径
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="nodeList"></param>
        /// <param name="extents"></param>
        /// <returns></returns>
        internal int FindStraightPath(IDetourSender sender, UnityEngine.Vector3 start, UnityEngine.Vector3 end, out System.Collections.Generic.List<UnityEngine.Vector3> nodeList, float[] extents = null)
        {
            //防止extents属性为null
            if (extents == null) extents = DT_EXTEND;

            // Example: flags WALK | DOOR = 5 give include 5 and exclude 0xffff ^ 5 = 0xfffa, so a
            // polygon that also carries SWIM is rejected even though it has WALK.
            detour.dtQueryFilter filter = mFilter;
            if (sender != null)
            {
                //clone and use differnt include filter
                filter = new detour.dtQueryFilter(mFilter);
                int flags = sender.GetMotionAilityFlags();
                filter.setIncludeFlags((UInt16)flags);
                filter.setExcludeFlags((UInt16)(0xffff ^ flags));
            }

            // The list is created before any early return, so callers receive an empty list rather
            // than null on every error code.
            nodeList = new System.Collections.Generic.List<UnityEngine.Vector3>();
            if (navMesh == null || navQuery == null)
            {
                return DT_ERR_NO_MESH;
            }

            //查询到最近节点
            NavPath Path = new NavPath();
            // The nearest points are filled but the later search still starts from the raw
            // converted positions.
            uint StartRef, EndRef;
            float[] StartNearestPt = new float[3], EndNearestPt = new float[3];

            //Convert Unity Postion To Detour Postion
            float[] detourStart = Vector3UnityToDetour(start);
            float[] detourEnd = Vector3UnityToDetour(end);
            
            //Get Start Terrain Referance  
            if (detour.Globals.dtStatusFailed(navQuery.findNearestPoly(detourStart, extents, filter, out StartRef, StartNearestPt))) return DT_ERR_NO_NEAR_START;
            
            //Get End Terrain referance
            if (detour.Globals.dtStatusFailed(navQuery.findNearestPoly(detourEnd, extents, filter, out EndRef, EndNearestPt))) return DT_ERR_NO_NEAR_END;

            int PathCount = 0;
            //Find Path
            uint[] pathNodes = new uint[NavPath.MAX_POLYS];//Temp Poly Path
            // The status of findPath is not checked; when PathCount stays 0 the straight path
            // count also stays 0 and the method returns DT_SUCCESS with an empty list.
            navQuery.findPath(StartRef, EndRef, detourStart, detourEnd, filter, pathNodes, ref PathCount, NavPath.MAX_POLYS);
            if (PathCount > 0)
            {
                //刚好拷贝
                float[] EndFinalLocation = new float[3];
                // By default the straight path aims at the requested end point.
                detour.Globals.dtVcopy(EndFinalLocation, detourEnd);

                //检查最终节点是否正确
                if (pathNodes[PathCount - 1] != EndRef)
                {
                    //求出最终的路径位置
                    navQuery.closestPointOnPoly(pathNodes[PathCount - 1], detourEnd, EndFinalLocation);
                }

                //Build Path
                if (detour.Globals.dtStatusFailed(navQuery.findStraightPath(
                  detourStart, EndFinalLocation, pathNodes, PathCount,
                  Path.straightPath, Path.straightPathFlags, Path.straightPathPolys, ref Path.straightPathCount, NavPath.MAX_POLYS)))
                    return DT_ERR_NO_PATH;
            }

            detour.Globals.dtVcopy(Path.startPos, detourStart);
            detour.Globals.dtVcopy(Path.endPos, detourEnd);

            // Example: i = 2 reads indices 6, 7 and 8 of straightPath.
            for(int i=0;i<Path.straightPathCount;i++)
            {
                float[] postion = new float[] { Path.straightPath[i * 3], Path.straightPath[i * 3 + 1], Path.straightPath[i * 3 + 2] };
                UnityEngine.Vector3 node = Vector3DetourToUnity(postion);
                //有些时候s列表中第一个节点是和起始节点相同的
                if(!node.Equals(start)) nodeList.Add(node);
            }

            return DT_SUCCESS;
        }

        /// <summary>
        /// 获取世界坐标点的高度
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private float GetHeight(IDetourSender sender, UnityEngine.Vector3 point)
        {
            detour.dtQueryFilter filter = mFilter;
            if (sender != null)
            {
                //clone and use differnt include filter
                filter = new detour.dtQueryFilter(mFilter);
                int flags = sender.GetMotionAilityFlags();
                filter.setIncludeFlags((UInt16)flags);
                filter.setExcludeFlags((UInt16)(0xffff ^ flags));
            }

            uint PolyRef;
            float h = 0.0f;
            // Same values as DT_EXTEND.
            float[] extent = new float[] { 2, 4, 2 };
            
            float[] detourpoint = Vector3UnityToDetour(point);
            //Get Terrain Referance  
            if (detour.Globals.dtStatusFailed(navQuery.findNearestPoly(detourpoint, extent, filter, out PolyRef, null))) return 0.0f;
            
            //Get Poly Height
            if (detour.Globals.dtStatusFailed(navQuery.getPolyHeight(PolyRef, detourpoint, ref h))) return 0.0f;
            return h;
        }

        /// <summary>
        /// 是否可在此点行走
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        private bool IsPositionWalkable(IDetourSender sender, UnityEngine.Vector3 point)
        {
            detour.dtQueryFilter filter = mFilter;
            if (sender != null)
            {
                //clone and use differnt include filter
                filter = new detour.dtQueryFilter(mFilter);
                int flags = sender.GetMotionAilityFlags();
                filter.setIncludeFlags((UInt16)flags);
                filter.setExcludeFlags((UInt16)(0xffff ^ flags));
            }

            uint PolyRef;
            float[] extent = new float[] { 2, 4, 2 };

            float[] detourpoint = Vector3UnityToDetour(point);
            if (detour.Globals.dtStatusFailed(navQuery.findNearestPoly(detourpoint, extent, filter, out PolyRef, null))) return false;

            detour.dtMeshTile Tile = null;
            detour.dtPoly Poly = null;
            // Resolves the polygon reference to its tile and polygon so the filter can read the
            // polygon's flags and area.
            navMesh.getTileAndPolyByRefUnsafe(PolyRef, ref Tile, ref Poly);
            if (Tile == null || Poly == null) return false;

            // The final flag test uses the shared mFilter, not the per-sender filter built above.
            return mFilter.passFilter(PolyRef, Tile, Poly);
        }

        /// <summary>
        /// 计算射线相交距离
        /// </summary>
        /// <param name="start"></param>
        /// <param name="dir"></param>
        /// <returns></returns>
        private float RaycastDistance(IDetourSender sender, UnityEngine.Vector3 start, UnityEngine.Vector3 dir)
        {
            UnityEngine.Vector3 hit;
            // The ray is limited to ten times dir; with a unit dir the returned distance is at
            // most 10.
            UnityEngine.Vector3 end = start + dir * 10;
            int rtn = Raycast(sender, start, end, out hit);
            // Codes 1 and 0 both yield the distance to hitpoint, while the negative error codes
            // yield 0.
            if (rtn == 1) return (hit - start).magnitude;
            else if (rtn == 0) return (hit - start).magnitude;
            else return 0.0f;
        }

        /// <summary>
        /// 取到相交的最近节点（返回1=相交、0=未相交、-1=未知错误）
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        internal int Raycast(IDetourSender sender, UnityEngine.Vector3 start, UnityEngine.Vector3 end, out UnityEngine.Vector3 hitpoint)
        {
            detour.dtQueryFilter filter = mFilter;
            if (sender != null)
            {
                //clone and use differnt include filter
                filter = new detour.dtQueryFilter(mFilter);
                int flags = sender.GetMotionAilityFlags();
                filter.setIncludeFlags((UInt16)flags);
                filter.setExcludeFlags((UInt16)(0xffff ^ flags));
            }

            uint PolyRef;
            uint[] polys = new uint[NavPath.MAX_POLYS];
            hitpoint = UnityEngine.Vector3.zero;
            float[] startNearestPt = new float[3];
            float[] hitpointpt = new float[3];
            
            float[] detourStart = Vector3UnityToDetour(start);
            float[] detourEnd = Vector3UnityToDetour(end);

            //Get Terrain Referance  
            if (detour.Globals.dtStatusFailed(navQuery.findNearestPoly(detourStart, polyPickExt, filter, out PolyRef, startNearestPt))) return -1;

            int npolys = 0;
            float t = 0;

            if (detour.Globals.dtStatusFailed(navQuery.raycast(PolyRef, detourStart, detourEnd, filter, ref t, hitpointpt, polys, ref npolys, NavPath.MAX_POLYS)))
                return -2;

            //Convert To Unity Postion Type
            if (t > 1) { hitpoint = end; return 1; }
            else
            {
                // Linear interpolation along the segment; example: start x 0, end x 10 and t 0.5
                // give x 5.
                hitpointpt[0] = detourStart[0] + (detourEnd[0] - detourStart[0]) * t;
                hitpointpt[1] = detourStart[1] + (detourEnd[1] - detourStart[1]) * t;
                hitpointpt[2] = detourStart[2] + (detourEnd[2] - detourStart[2]) * t;
                if (npolys > 0)
                {
                    float h = 0;
                    // Replaces the interpolated height with the height of the last polygon the ray
                    // visited, keeping the hit point on the mesh surface.
                    navQuery.getPolyHeight(polys[npolys - 1], hitpointpt, ref h);
                    hitpointpt[1] = h;
                }
            }
            hitpoint = Vector3DetourToUnity(hitpointpt);
            return 0;
        }
        
        /// <summary>
        /// Unity3D 坐标系统转RC坐标
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private float[] Vector3UnityToDetour(UnityEngine.Vector3 point)
        {
            // Example: Unity (1, 2, 3) becomes {3, 2, 1}; y stays the vertical axis.
            return new float[] { point.z, point.y, point.x };
        }
        /// <summary>
        /// 将Recast坐标转Unity3D坐标
        /// </summary>
        /// <param name="vec"></param>
        /// <returns></returns>
        private UnityEngine.Vector3 Vector3DetourToUnity(float[] vec)
        {
            // Inverse of Vector3UnityToDetour, so a round trip restores the original vector.
            return new UnityEngine.Vector3(vec[2], vec[1], vec[0]);
        }

        internal void OnLeave() 
        {
            // Leaving releases the mesh and query, after which queries report no mesh.
            UnLoadNavMesh();
        }
    }
}
