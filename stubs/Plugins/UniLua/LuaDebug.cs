// Stand-in for UniLua's LuaDebug: the debug record that LuaHookDelegate (src/UniLua/State.cs) names.
namespace UniLua
{
	public class LuaDebug
	{
	}
}
