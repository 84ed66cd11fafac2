/*
 * Search node that dtNodePool hands out, resets and finds by id.
 */
namespace detour
{
public class dtNode
{
	public float cost;
	public float total;
	public uint pidx;
	public uint flags;
	public uint id;
	public float[] pos = new float[3];
}

}
