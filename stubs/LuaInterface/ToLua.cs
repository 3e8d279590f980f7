// Stand-in for tolua's static API (ToLua, LuaDLL, the traits classes, EventObject) that the
// generated wraps call (the tolua runtime is not rebuilt here). Check* failures throw a
// LuaException, which the wraps' catch hands to toluaL_exception; luaL_throw and toluaL_exception
// leave the error marker for the Lua-side wrapper instead of raising the error themselves.
using System;
using System.Collections.Generic;
using KeraLua;
using UnityEngine;

namespace LuaInterface
{
    public delegate int LuaCSFunction(IntPtr L);

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }

    public enum EventOp { None, Add, Sub }

    /// <summary>An event's Lua token: `+` or `-` a function gives it the op and the delegate.</summary>
    public class EventObject
    {
        public EventOp op = EventOp.None;
        public Delegate func;
        public Type type;

        public EventObject(Type t) { type = t; }
    }

    public static class TypeTraits<T>
    {
        public static Func<IntPtr, int, bool> Check;
    }

    public static class StackTraits<T>
    {
        public static Action<IntPtr, T> Push;
    }

    public static class DelegateTraits<T>
    {
        /// <summary>Sets how a Lua function becomes a T (DelegateFactory.Register).</summary>
        public static void Init(Func<LuaFunction, T> create)
        {
            LuaState.Creators[typeof(T)] = f => (Delegate)(object)create(f);
        }

        public static Delegate Create(LuaFunction func) { return LuaState.Create(typeof(T), func); }

        public static Delegate Create(LuaFunction func, LuaTable self)
        {
            if (func != null) func.self = self;
            return Create(func);
        }
    }

    public static class TypeChecker
    {
        public static bool CheckEnumType(Type type, IntPtr L, int pos)
        {
            object o = ToLua.ToObject(L, pos);
            return o != null && o.GetType() == type;
        }
    }

    public static class LuaDLL
    {
        public static int lua_gettop(IntPtr L) { return Lua.FromIntPtr(L).GetTop(); }

        public static double lua_tonumber(IntPtr L, int idx) { return Lua.FromIntPtr(L).ToNumber(idx); }

        public static int lua_isuserdata(IntPtr L, int pos) { return Lua.FromIntPtr(L).IsUserData(pos) ? 1 : 0; }

        public static void lua_pushnumber(IntPtr L, double n) { Lua.FromIntPtr(L).PushNumber(n); }

        public static void lua_pushinteger(IntPtr L, int n) { Lua.FromIntPtr(L).PushInteger(n); }

        public static void lua_pushboolean(IntPtr L, bool b) { Lua.FromIntPtr(L).PushBoolean(b); }

        public static void lua_pushstring(IntPtr L, string s) { Lua.FromIntPtr(L).PushString(s); }

        public static double luaL_checknumber(IntPtr L, int pos)
        {
            var (s, l) = LuaState.Of(L);
            // The C luaL_checknumber that tolua calls names a userdata argument by its Lua type.
            // This stub names the argument's C# class instead, through TypeError.
            return l.ToNumberX(pos) ?? throw s.TypeError(l, pos, "number");
        }

        public static bool luaL_checkboolean(IntPtr L, int pos)
        {
            var (s, l) = LuaState.Of(L);
            if (!l.IsBoolean(pos)) throw s.TypeError(l, pos, "boolean");
            return l.ToBoolean(pos);
        }

        /// <summary>Leaves (MARK, message) as the results; the function's Lua wrapper raises it.</summary>
        public static int luaL_throw(IntPtr L, string message)
        {
            Lua l = Lua.FromIntPtr(L);
            l.PushLightUserData(LuaState.Mark);
            l.PushString(message);
            return 2;
        }

        /// <summary>msg is used when the receiver o is missing (nil), else the exception's message.</summary>
        public static int toluaL_exception(IntPtr L, Exception e, object o = null, string msg = null)
        {
            return luaL_throw(L, o == null && msg != null ? msg : e.Message);
        }
    }

    public static class ToLua
    {
        public static int op_ToString(IntPtr L)
        {
            object o = ToObject(L, 1);
            LuaDLL.lua_pushstring(L, o == null ? "null" : o.ToString());
            return 1;
        }

        public static void CheckArgsCount(IntPtr L, int count)
        {
            var (s, l) = LuaState.Of(L);
            if (l.GetTop() != count)
                throw new LuaException($"no overload for method '{s.func}' takes '{l.GetTop()}' arguments");
        }

        public static object ToObject(IntPtr L, int pos)
        {
            var (s, l) = LuaState.Of(L);
            return s.Obj(l, pos);
        }

        /// <summary>nil gives null; anything but a T raises "bad argument".</summary>
        public static object CheckObject(IntPtr L, int pos, Type type)
        {
            var (s, l) = LuaState.Of(L);
            object o = s.Obj(l, pos);
            if (l.IsNoneOrNil(pos) || type.IsInstanceOfType(o)) return o;
            throw s.TypeError(l, pos, type.Name);
        }

        public static object CheckObject<T>(IntPtr L, int pos) where T : class
        {
            return CheckObject(L, pos, typeof(T));
        }

        public static string CheckString(IntPtr L, int pos)
        {
            var (s, l) = LuaState.Of(L);
            if (l.IsNoneOrNil(pos)) return null;
            if (!l.IsStringOrNumber(pos)) throw s.TypeError(l, pos, "string");
            return l.ToString(pos, false);
        }

        public static LuaFunction CheckLuaFunction(IntPtr L, int pos)
        {
            return (LuaFunction)CheckRef(L, pos, LuaType.Function);
        }

        public static LuaTable CheckLuaTable(IntPtr L, int pos)
        {
            return (LuaTable)CheckRef(L, pos, LuaType.Table);
        }

        static object CheckRef(IntPtr L, int pos, LuaType type)
        {
            var (s, l) = LuaState.Of(L);
            if (l.IsNoneOrNil(pos)) return null;
            if (l.Type(pos) != type) throw s.TypeError(l, pos, l.TypeName(type));
            return s.ToVar(l, pos);
        }

        /// <summary>A Lua function becomes a T (the same T each time for the same function).</summary>
        public static Delegate CheckDelegate<T>(IntPtr L, int pos)
        {
            var (s, l) = LuaState.Of(L);
            return s.CheckDelegate(typeof(T), l, pos);
        }

        public static Vector2 ToVector2(IntPtr L, int pos)
        {
            Lua l = Lua.FromIntPtr(L);
            return new Vector2(Field(l, pos, "x"), Field(l, pos, "y"));
        }

        public static Vector3 ToVector3(IntPtr L, int pos)
        {
            Lua l = Lua.FromIntPtr(L);
            return new Vector3(Field(l, pos, "x"), Field(l, pos, "y"), Field(l, pos, "z"));
        }

        static float Field(Lua l, int pos, string key)
        {
            if (!l.IsTable(pos)) return 0;
            pos = l.AbsIndex(pos);
            l.PushString(key);
            l.RawGet(pos);
            float v = (float)l.ToNumber(-1);
            l.Pop(1);
            return v;
        }

        // Vectors reach Lua as plain {x, y[, z]} tables.
        static void PushXyz(Lua l, float x, float y, float? z)
        {
            l.NewTable();
            l.PushNumber(x);
            l.SetField(-2, "x");
            l.PushNumber(y);
            l.SetField(-2, "y");
            if (z == null) return;
            l.PushNumber(z.Value);
            l.SetField(-2, "z");
        }

        public static void PushObject(IntPtr L, object o)
        {
            var (s, l) = LuaState.Of(L);
            s.Push(l, o);
        }

        public static void PushSealed<T>(IntPtr L, T o) { PushObject(L, o); }

        public static void Push(IntPtr L, Enum e) { PushObject(L, e); }

        public static void Push(IntPtr L, Delegate d) { PushObject(L, d); }

        public static void Push(IntPtr L, EventObject ev) { PushObject(L, ev); }

        /// <summary>
        /// tolua tests the object with Unity's == before pushing, so a destroyed object reaches Lua
        /// as nil. Here it goes on as a plain object, so any non-null reference gets a userdata.
        /// </summary>
        public static void Push(IntPtr L, UnityEngine.Object o) { PushObject(L, o); }

        /// <summary>
        /// tolua pushes vectors as tables that carry its Lua Vector2 or Vector3 metatable, so
        /// vector methods and operators work on them. Here both overloads push bare tables holding
        /// only x, y and z fields.
        /// </summary>
        public static void Push(IntPtr L, Vector2 v) { PushXyz(Lua.FromIntPtr(L), v.x, v.y, null); }

        public static void Push(IntPtr L, Vector3 v) { PushXyz(Lua.FromIntPtr(L), v.x, v.y, v.z); }
    }
}
