// Stand-in for detour's dtQueryFilter: which polygon flags a query may use, and the cost of each area.
namespace detour
{
	public class dtQueryFilter
	{
		private const int MAX_AREAS = 64;

		private readonly float[] m_areaCost = new float[MAX_AREAS];
		private ushort m_includeFlags = 0xffff;
		private ushort m_excludeFlags = 0;

		public dtQueryFilter()
		{
			for (int i = 0; i < MAX_AREAS; ++i)
				m_areaCost[i] = 1.0f;
		}

		public dtQueryFilter(dtQueryFilter other)
		{
			System.Array.Copy(other.m_areaCost, m_areaCost, MAX_AREAS);
			m_includeFlags = other.m_includeFlags;
			m_excludeFlags = other.m_excludeFlags;
		}

		/// <summary>A polygon passes when it has one of these flags.</summary>
		public void setIncludeFlags(ushort flags)
		{
			m_includeFlags = flags;
		}

		/// <summary>A polygon with one of these flags does not pass.</summary>
		public void setExcludeFlags(ushort flags)
		{
			m_excludeFlags = flags;
		}

		public void setAreaCost(int i, float cost)
		{
			m_areaCost[i] = cost;
		}

		public bool passFilter(uint polyRef, dtMeshTile tile, dtPoly poly)
		{
			return (poly.flags & m_includeFlags) != 0 && (poly.flags & m_excludeFlags) == 0;
		}
	}
}
