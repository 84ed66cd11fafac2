// Stand-in for detour's dtPoly: a polygon of the mesh, with the ability flags a query filter tests.
namespace detour
{
	public class dtPoly
	{
		public ushort flags;
		public byte area;
	}
}
