// Stand-in for detour's dtNavMesh. There is no navigation-mesh builder or reader here: the mesh takes
// any bytes and is one walkable polygon (ground, flag 1) without bounds, so every point is on it.
namespace detour
{
	public class dtNavMesh
	{
		/// <summary>The reference of the one polygon; 0 means no polygon.</summary>
		internal const uint POLY_REF = 1;

		private byte[] m_data;
		private dtMeshTile m_tile;

		public uint load(byte[] data)
		{
			m_data = data;
			m_tile = new dtMeshTile();
			m_tile.polys = new dtPoly[] { new dtPoly { flags = 1, area = 0 } };
			return Globals.DT_SUCCESS;
		}

		/// <summary>The tile and polygon of the reference, unchecked; both stay as they are for 0.</summary>
		public void getTileAndPolyByRefUnsafe(uint polyRef, ref dtMeshTile tile, ref dtPoly poly)
		{
			if (polyRef != POLY_REF || m_tile == null)
				return;
			tile = m_tile;
			poly = m_tile.polys[0];
		}

		internal dtMeshTile getTile()
		{
			return m_tile;
		}
	}
}
