// Stand-in for UniLua's LuaAPI: NewState() makes a Lua state backed by the MoonSharp interpreter.
namespace UniLua
{
	public static class LuaAPI
	{
		/// <summary>A new state, with no libraries opened yet (see L_OpenLibs).</summary>
		public static ILuaState NewState()
		{
			return new LuaState();
		}
	}
}
