// Stand-in for UniLua's ThreadStatus: the result of running a chunk.
namespace UniLua
{
	public enum ThreadStatus
	{
		LUA_OK = 0,
		LUA_ERRRUN = 2,
		LUA_ERRSYNTAX = 3,
	}
}
