// Stand-in for detour's dtMeshTile: a tile of the mesh, holding its polygons.
namespace detour
{
	public class dtMeshTile
	{
		public dtPoly[] polys;
	}
}
