// Stand-in for the Unity engine: AOT.MonoPInvokeCallbackAttribute, which marks static methods handed to native code as callbacks.
using System;

namespace AOT
{
	[AttributeUsage(AttributeTargets.Method)]
	public class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type type) { }
	}
}
