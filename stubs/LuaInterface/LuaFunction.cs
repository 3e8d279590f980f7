// Stand-in for tolua's LuaFunction and LuaTable (the tolua runtime is not rebuilt here): handles on
// Lua values kept in the registry of a LuaState.
using System;

namespace LuaInterface
{
    public class LuaBaseRef
    {
        internal readonly LuaState state;
        internal readonly int reference;

        internal LuaBaseRef(LuaState state, int reference)
        {
            this.state = state;
            this.reference = reference;
        }
    }

    public class LuaTable : LuaBaseRef
    {
        internal LuaTable(LuaState state, int reference) : base(state, reference) { }
    }

    public class LuaFunction : LuaBaseRef
    {
        // Passed first on every call when set (a delegate bound to a Lua table).
        internal LuaTable self;

        internal LuaFunction(LuaState state, int reference) : base(state, reference) { }

        /// <summary>Calls the function and gives back all its results (numbers as double).</summary>
        public object[] LazyCall(params object[] args) { return state.Invoke(this, args); }

        public void Call<T1>(T1 arg1) { LazyCall(arg1); }

        public void Call<T1, T2>(T1 arg1, T2 arg2) { LazyCall(arg1, arg2); }

        public void Call<T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3) { LazyCall(arg1, arg2, arg3); }
    }

    public class LuaException : Exception
    {
        public LuaException(string message) : base(message) { }
    }
}
