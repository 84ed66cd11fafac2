/*
 * Shared Lua runtime declarations: closure kinds, call status bits, dump and hook callbacks, a
 * byte-reading loader interface, comparison codes, reference sentinels and size limits.
 */
namespace UniLua
{
    using System;
    using System.Runtime.CompilerServices;
    using CallInfo = System.Int32;

    public enum ClosureType { LUA, CSHARP }
    public delegate int CSharpFunctionDelegate(ILuaState state);

    /// <summary>
    /// Each status is a distinct bit, so several can be combined in one int and tested with bitwise
    /// AND; CIST_NONE means no bit is set.
    /// </summary>
    public enum CallStatus
    {
        CIST_NONE      = 0,
        CIST_LUA       = 1 << 0,
        CIST_HOOKED    = 1 << 1,
        CIST_REENTRY   = 1 << 2,
        CIST_YIELDED   = 1 << 3,
        CIST_YPCALL    = 1 << 4,
        CIST_STAT      = 1 << 5,
        CIST_TAIL      = 1 << 6,
    }

    public enum DumpStatus
    {
        OK,
        ERROR,
    }

    /// <summary>
    /// Receives the slice of bytes from start for length bytes; returning ERROR reports that the
    /// write failed.
    /// </summary>
    public delegate DumpStatus LuaWriter(byte[] bytes, int start, int length);

    public delegate void LuaHookDelegate(ILuaState lua, LuaDebug ar);

    internal delegate void PFuncDelegate<T>(ref T ud);

    public interface ILoadInfo
    {
        int ReadByte();
        int PeekByte();
    }

    public enum LuaEq
    {
        LUA_OPEQ = 0,
        LUA_OPLT = 1,
        LUA_OPLE = 2,
    }

    public static class LuaConstants
    {
        /// <summary>
        /// Both sentinels are negative and differ from each other, so LUA_NOREF and LUA_REFNIL can
        /// be told apart.
        /// </summary>
        public const int LUA_NOREF = -2;
        public const int LUA_REFNIL = -1;
    }

    public static class LuaLimits
    {
        public const int MAX_INT = 2147483645;
        public const int MAXUPVAL = 255;
        public const int LUAI_MAXCCALLS = 200;
        public const int MAXSTACK = 250;
    }
}
