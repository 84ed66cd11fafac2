/*
 * Abstract base whose subclasses supply a parameterless run method to invoke.
 */
namespace LANRAREL.Common
{
	public abstract class Runnable
	{
		public abstract void run();
	}
}
