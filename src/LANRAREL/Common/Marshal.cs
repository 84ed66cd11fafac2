namespace LANRAREL.Common
{
	/// <summary>
	/// Anything that writes itself into, and reads itself back from, an OctetsStream.
	/// </summary>
	public interface Marshal
	{
		OctetsStream marshal (OctetsStream os);
		OctetsStream unmarshal (OctetsStream os);
	}
}
