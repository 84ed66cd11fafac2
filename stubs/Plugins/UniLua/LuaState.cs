// Stand-in for UniLua's Lua state: the ILuaState calls handed on to a MoonSharp script (Lua 5.2, as
// UniLua), with the values that GetGlobal pushes kept on a stack that the To* calls index as Lua does
// (1 is the bottom, -1 the top).
using System.Collections.Generic;
using MoonSharp.Interpreter;

namespace UniLua
{
	internal class LuaState : ILuaState
	{
		private readonly Script mScript = new Script(CoreModules.None);
		private readonly List<DynValue> mStack = new List<DynValue>();

		public void L_OpenLibs()
		{
			mScript.Globals.RegisterCoreModules(CoreModules.Preset_Complete);
		}

		public ThreadStatus L_DoString(string s)
		{
			try
			{
				mScript.DoString(s);
				return ThreadStatus.LUA_OK;
			}
			catch (SyntaxErrorException e)
			{
				mStack.Add(DynValue.NewString(e.DecoratedMessage ?? e.Message));
				return ThreadStatus.LUA_ERRSYNTAX;
			}
			catch (InterpreterException e)
			{
				mStack.Add(DynValue.NewString(e.DecoratedMessage ?? e.Message));
				return ThreadStatus.LUA_ERRRUN;
			}
		}

		public void GetGlobal(string name)
		{
			mStack.Add(mScript.Globals.Get(name));
		}

		public string ToString(int index)
		{
			DynValue v = At(index);
			if (v == null || (v.Type != DataType.String && v.Type != DataType.Number))
			{
				return null;
			}
			return v.CastToString();
		}

		public double ToNumber(int index)
		{
			DynValue v = At(index);
			double? n = v == null ? null : v.CastToNumber();
			return n ?? 0.0;
		}

		public void Pop(int n)
		{
			mStack.RemoveRange(mStack.Count - n, n);
		}

		private DynValue At(int index)
		{
			int i = index > 0 ? index - 1 : mStack.Count + index;
			if (i < 0 || i >= mStack.Count)
			{
				return null;
			}
			return mStack[i];
		}
	}
}
