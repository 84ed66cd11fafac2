// Stand-in for detour's dtNavMeshQuery over the one-polygon dtNavMesh stand-in: the nearest polygon
// of any point is that polygon (when the filter lets it pass), the point itself is the nearest point
// and its own height, a path is the straight line from start to end, and a ray meets no wall.
namespace detour
{
	public class dtNavMeshQuery
	{
		// The values of dtStraightPathFlags (src/detour/detourNavMesh.cs, in the game assembly).
		private const byte STRAIGHTPATH_START = 0x01;
		private const byte STRAIGHTPATH_END = 0x02;

		private dtNavMesh m_nav;

		public uint init(dtNavMesh nav, int maxNodes)
		{
			m_nav = nav;
			return Globals.DT_SUCCESS;
		}

		/// <summary>nearestRef is 0 when the filter does not let the polygon pass; nearestPt may be null.</summary>
		public uint findNearestPoly(float[] center, float[] extents, dtQueryFilter filter, out uint nearestRef, float[] nearestPt)
		{
			nearestRef = 0;
			dtMeshTile tile = m_nav.getTile();
			if (tile == null)
				return Globals.DT_FAILURE;
			if (filter.passFilter(dtNavMesh.POLY_REF, tile, tile.polys[0]))
			{
				nearestRef = dtNavMesh.POLY_REF;
				if (nearestPt != null)
					Globals.dtVcopy(nearestPt, center);
			}
			return Globals.DT_SUCCESS;
		}

		/// <summary>Start and end lie on the same polygon, so the corridor is that one polygon.</summary>
		public uint findPath(uint startRef, uint endRef, float[] startPos, float[] endPos, dtQueryFilter filter, uint[] path, ref int pathCount, int maxPath)
		{
			pathCount = 0;
			if (!isValid(startRef) || !isValid(endRef) || maxPath <= 0)
				return Globals.DT_FAILURE;
			path[0] = startRef;
			pathCount = 1;
			return Globals.DT_SUCCESS;
		}

		public uint closestPointOnPoly(uint polyRef, float[] pos, float[] closest)
		{
			if (!isValid(polyRef))
				return Globals.DT_FAILURE;
			Globals.dtVcopy(closest, pos);
			return Globals.DT_SUCCESS;
		}

		/// <summary>The points start and end (one point when they are equal), with their flags and polygons.</summary>
		public uint findStraightPath(float[] startPos, float[] endPos, uint[] path, int pathSize, float[] straightPath, byte[] straightPathFlags, uint[] straightPathRefs, ref int straightPathCount, int maxStraightPath)
		{
			straightPathCount = 0;
			if (pathSize <= 0 || maxStraightPath <= 0 || !isValid(path[0]))
				return Globals.DT_FAILURE;
			appendVertex(startPos, STRAIGHTPATH_START, path[0], straightPath, straightPathFlags, straightPathRefs, ref straightPathCount, maxStraightPath);
			appendVertex(endPos, STRAIGHTPATH_END, 0, straightPath, straightPathFlags, straightPathRefs, ref straightPathCount, maxStraightPath);
			return Globals.DT_SUCCESS;
		}

		/// <summary>The polygon is the surface itself, so a point's height is its own.</summary>
		public uint getPolyHeight(uint polyRef, float[] pos, ref float height)
		{
			if (!isValid(polyRef))
				return Globals.DT_FAILURE;
			height = pos[1];
			return Globals.DT_SUCCESS;
		}

		/// <summary>No wall is met: t is float.MaxValue, the normal is zero, the ray stays on the start polygon.</summary>
		public uint raycast(uint startRef, float[] startPos, float[] endPos, dtQueryFilter filter, ref float t, float[] hitNormal, uint[] path, ref int pathCount, int maxPath)
		{
			t = 0;
			pathCount = 0;
			if (!isValid(startRef))
				return Globals.DT_FAILURE;
			t = float.MaxValue;
			hitNormal[0] = 0;
			hitNormal[1] = 0;
			hitNormal[2] = 0;
			if (maxPath > 0)
			{
				path[0] = startRef;
				pathCount = 1;
			}
			return Globals.DT_SUCCESS;
		}

		private bool isValid(uint polyRef)
		{
			return m_nav != null && m_nav.getTile() != null && polyRef == dtNavMesh.POLY_REF;
		}

		private static void appendVertex(float[] pos, byte flags, uint polyRef, float[] straightPath, byte[] straightPathFlags, uint[] straightPathRefs, ref int straightPathCount, int maxStraightPath)
		{
			int n = straightPathCount;
			if (n > 0 && straightPath[(n - 1) * 3] == pos[0] && straightPath[(n - 1) * 3 + 1] == pos[1] && straightPath[(n - 1) * 3 + 2] == pos[2])
			{
				// Same point as the last one: it takes the new flags and polygon.
				straightPathFlags[n - 1] = flags;
				straightPathRefs[n - 1] = polyRef;
				return;
			}
			if (n >= maxStraightPath)
				return;
			straightPath[n * 3] = pos[0];
			straightPath[n * 3 + 1] = pos[1];
			straightPath[n * 3 + 2] = pos[2];
			straightPathFlags[n] = flags;
			straightPathRefs[n] = polyRef;
			straightPathCount = n + 1;
		}
	}
}
