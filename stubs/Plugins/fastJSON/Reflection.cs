// Stand-in for fastJSON's Reflection: only its GenericGetter delegate, which Getters (src/fastJSON) names.
namespace fastJSON
{
	public sealed class Reflection
	{
		/// <summary>Reads one member of the object.</summary>
		public delegate object GenericGetter(object obj);
	}
}
