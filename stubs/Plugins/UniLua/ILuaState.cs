// Stand-in for UniLua's ILuaState: the members of the Lua state that the game calls.
namespace UniLua
{
	public interface ILuaState
	{
		/// <summary>Opens the standard libraries into the global table.</summary>
		void L_OpenLibs();

		/// <summary>Compiles and runs the chunk; on an error its message is pushed.</summary>
		ThreadStatus L_DoString(string s);

		/// <summary>Pushes the value of the global name.</summary>
		void GetGlobal(string name);

		/// <summary>The string (or number, as a string) at the index, else null.</summary>
		string ToString(int index);

		/// <summary>The number (or numeric string) at the index, else 0.</summary>
		double ToNumber(int index);

		/// <summary>Removes n values from the top of the stack.</summary>
		void Pop(int n);
	}
}
