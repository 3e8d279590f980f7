// Stand-in for tolua's LuaState (the tolua runtime is not rebuilt here): a small working replacement
// handing on to KeraLua (real Lua 5.4).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using KeraLua;

namespace LuaInterface
{
    /// <summary>
    /// One Lua state; print goes to Debug.Log, as in tolua. C# objects reach Lua as userdata (one
    /// per object while Lua holds it) whose metatable is that of the nearest registered class:
    /// methods, RegVar getters and setters, then the base class. A C# function never raises a Lua
    /// error itself (no longjmp through managed frames): it returns (MARK, message) and the Lua
    /// closure wrapping it calls error().
    /// </summary>
    public class LuaState : IDisposable
    {
        const string Core = @"
local MARK, gc, tostr, log = ...
local rawget, rawset, rawequal, error, type = rawget, rawset, rawequal, error, type
local function chk(a, ...)
  if rawequal(a, MARK) then error((...), 2) end
  return a, ...
end
local function wrap(f) return function(...) return chk(f(...)) end end
function print(...)
  local t = table.pack(...)
  for i = 1, t.n do t[i] = tostring(t[i]) end
  log(table.concat(t, '\t'))
end
local C = {require = require, rawset = rawset}
function C.reg(t, k, f) rawset(t, k, wrap(f)) end
function C.regvar(t, k, g, s)
  C.reg(rawget(t, '.get'), k, g)
  if s then C.reg(rawget(t, '.set'), k, s) end
end
function C.class(base)
  local cls = {['.get'] = {}, ['.set'] = {}, ['.base'] = base}
  local function index(o, k)
    local c = cls
    repeat
      local v = rawget(c, k)
      if v ~= nil then return v end
      v = rawget(c, '.get')[k]
      if v then return v(o) end
      c = rawget(c, '.base')
    until not c
  end
  local function newindex(o, k, v)
    local c = cls
    repeat
      local f = rawget(c, '.set')[k]
      if f then return f(o, v) end
      c = rawget(c, '.base')
    until not c
    if type(o) ~= 'table' then error('field or property ' .. tostring(k) .. ' does not exist', 2) end
    rawset(o, k, v)
  end
  cls.__index, cls.__newindex, cls.__gc, cls.__tostring = index, newindex, gc, wrap(tostr)
  return setmetatable(cls, {__index = index, __newindex = newindex})
end
function C.get(path)
  local v = _G
  for k in path:gmatch('[^.]+') do
    if v == nil then return nil end
    v = v[k]
  end
  return v
end
function C.put(path, v)
  local t, ks = _G, {}
  for k in path:gmatch('[^.]+') do ks[#ks + 1] = k end
  for i = 1, #ks - 1 do
    local n = rawget(t, ks[i]) or {}
    rawset(t, ks[i], n)
    t = n
  end
  rawset(t, ks[#ks], v)
end
function C.addpath(p) package.path = p .. '/?.lua;' .. package.path end
return C";

        internal static readonly IntPtr Mark = (IntPtr)0x7e57;
        internal static readonly Dictionary<Type, Func<LuaFunction, Delegate>> Creators = new Dictionary<Type, Func<LuaFunction, Delegate>>();
        static readonly Dictionary<IntPtr, LuaState> states = new Dictionary<IntPtr, LuaState>();

        internal readonly Lua L = new Lua();
        // Lua holds raw pointers to these; keeping them here keeps them from being collected.
        readonly List<KeraLua.LuaFunction> keep = new List<KeraLua.LuaFunction>();
        readonly Dictionary<object, int> ids = new Dictionary<object, int>(new Same());
        readonly Dictionary<int, object> objs = new Dictionary<int, object>();
        readonly Dictionary<Type, LuaTable> metas = new Dictionary<Type, LuaTable>();
        // One delegate per (type, Lua function), so that `event - f` removes what `event + f` added.
        readonly Dictionary<(Type, IntPtr), Delegate> delegates = new Dictionary<(Type, IntPtr), Delegate>();
        readonly LuaTable core, cache;
        LuaTable cur;
        int nextId;
        // Name of the C# function Lua is running, for error messages.
        internal string func;

        /// <summary>
        /// tolua's Lua-side modules, such as Vector3 and Mathf, are never loaded here, so scripts
        /// that use them find nil. KeraLua's Lua opens only the standard libraries.
        /// </summary>
        public LuaState()
        {
            states[L.Handle] = this;
            L.NewTable();
            L.NewTable();
            L.PushString("v");
            L.SetField(-2, "__mode");
            L.SetMetaTable(-2);
            cache = new LuaTable(this, L.Ref(LuaRegistry.Index));
            L.LoadString(Core, "tolua");
            L.PushLightUserData(Mark);
            L.PushCFunction(Keep(Gc));
            L.PushCFunction(Fn("__tostring", ToLua.op_ToString));
            L.PushCFunction(Keep(ptr =>
            {
                UnityEngine.Debug.Log(Lua.FromIntPtr(ptr).ToString(1, false));
                return 0;
            }));
            L.Call(4, 1);
            core = new LuaTable(this, L.Ref(LuaRegistry.Index));
            LuaTable ev = Meta(typeof(EventObject));
            CallCore("reg", ev, "__add", Fn("__add", l => OpEvent(l, EventOp.Add)));
            CallCore("reg", ev, "__sub", Fn("__sub", l => OpEvent(l, EventOp.Sub)));
        }

        /// <summary>
        /// tolua returns the class metatable's registry reference. This stub always returns 1, and
        /// BeginEnum passes that 1 on.
        /// </summary>
        public int BeginClass(Type t, Type baseType, string name = null)
        {
            cur = Meta(t);
            CallCore("put", (t.Namespace == null ? "" : t.Namespace + ".") + (name ?? t.Name), cur);
            CallCore("rawset", cur, ".base", baseType == null ? null : Meta(baseType));
            return 1;
        }

        public void EndClass() { cur = null; }

        public int BeginEnum(Type t) { return BeginClass(t, null); }

        public void EndEnum() { cur = null; }

        public void BeginStaticLibs(string name)
        {
            L.NewTable();
            cur = new LuaTable(this, L.Ref(LuaRegistry.Index));
            CallCore("put", name, cur);
        }

        public void EndStaticLibs() { cur = null; }

        public void RegFunction(string name, LuaCSFunction func)
        {
            CallCore("reg", cur, name, Fn(name, func));
        }

        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            CallCore("regvar", cur, name, Fn(name, get), set == null ? null : Fn(name, set));
        }

        /// <summary>
        /// tolua also registers the path with its own file loader, LuaFileUtils. Here only
        /// package.path changes, with '/?.lua' added to the path, so require finds plain .lua files
        /// on disk under it and nothing else.
        /// </summary>
        public void AddSearchPath(string path) { CallCore("addpath", path.Replace('\\', '/')); }

        public object[] DoString(string chunk, string chunkName = "LuaState.cs")
        {
            if (L.LoadString(chunk, chunkName) != LuaStatus.OK) Fail(L, L.GetTop() - 1);
            return PCall(L, new object[0]);
        }

        public void Require(string fileName) { CallCore("require", fileName); }

        /// <summary>A global, or a field of one by a dotted path ("Game.OnInitOK").</summary>
        public object this[string path]
        {
            get { return CallCore("get", path)[0]; }
            set { CallCore("put", path, value); }
        }

        /// <summary>
        /// tolua logs an error when no such function exists. This stub returns null silently, and
        /// it also returns null when the path names a value that is not a function.
        /// </summary>
        public LuaFunction GetFunction(string name) { return this[name] as LuaFunction; }

        public void Dispose()
        {
            states.Remove(L.Handle);
            L.Dispose();
        }

        internal static (LuaState, Lua) Of(IntPtr ptr)
        {
            Lua l = Lua.FromIntPtr(ptr);
            return (states[l.MainThread.Handle], l);
        }

        KeraLua.LuaFunction Keep(KeraLua.LuaFunction f)
        {
            keep.Add(f);
            return f;
        }

        // A C# function as Lua calls it: any exception becomes the error marker.
        KeraLua.LuaFunction Fn(string name, LuaCSFunction f)
        {
            return Keep(ptr =>
            {
                string prev = func;
                func = name;
                try { return f(ptr); }
                catch (Exception e) { return LuaDLL.toluaL_exception(ptr, e); }
                finally { func = prev; }
            });
        }

        int Gc(IntPtr ptr)
        {
            Lua l = Lua.FromIntPtr(ptr);
            int id = Marshal.ReadInt32(l.ToUserData(1));
            if (objs.Remove(id, out object o) && ids.TryGetValue(o, out int cid) && cid == id) ids.Remove(o);
            return 0;
        }

        int OpEvent(IntPtr ptr, EventOp op)
        {
            Lua l = Lua.FromIntPtr(ptr);
            EventObject ev = (EventObject)Obj(l, 1);
            ev.func = CheckDelegate(ev.type, l, 2);
            ev.op = op;
            Push(l, ev);
            return 1;
        }

        LuaTable Meta(Type t)
        {
            if (!metas.TryGetValue(t, out LuaTable m))
                metas[t] = m = (LuaTable)CallCore("class", t == typeof(object) ? null : Meta(typeof(object)))[0];
            return m;
        }

        object[] CallCore(string name, params object[] args)
        {
            L.RawGetInteger(LuaRegistry.Index, core.reference);
            L.PushString(name);
            L.RawGet(-2);
            L.Remove(-2);
            return PCall(L, args);
        }

        internal object[] Invoke(LuaFunction f, object[] args)
        {
            L.RawGetInteger(LuaRegistry.Index, f.reference);
            if (f.self != null)
            {
                object[] a = new object[args.Length + 1];
                a[0] = f.self;
                args.CopyTo(a, 1);
                args = a;
            }
            return PCall(L, args);
        }

        // Calls the function on top of the stack with args; a Lua error becomes a LuaException.
        object[] PCall(Lua l, object[] args)
        {
            int top = l.GetTop() - 1;
            foreach (object a in args) PushVar(l, a);
            if (l.PCall(args.Length, -1, 0) != LuaStatus.OK) Fail(l, top);
            object[] r = new object[l.GetTop() - top];
            for (int i = 0; i < r.Length; i++) r[i] = ToVar(l, top + 1 + i);
            l.SetTop(top);
            return r;
        }

        static void Fail(Lua l, int top)
        {
            string m = l.ToString(-1, false);
            l.SetTop(top);
            throw new LuaException(m);
        }

        internal void Push(Lua l, object o)
        {
            if (o == null)
            {
                l.PushNil();
                return;
            }
            l.RawGetInteger(LuaRegistry.Index, cache.reference);
            if (ids.TryGetValue(o, out int id))
            {
                if (l.RawGetInteger(-1, id) != LuaType.Nil)
                {
                    l.Remove(-2);
                    return;
                }
                l.Pop(1);
            }
            id = ++nextId;
            ids[o] = id;
            objs[id] = o;
            Marshal.WriteInt32(l.NewUserData(4), id);
            Type t = o.GetType();
            while (!metas.ContainsKey(t)) t = t.BaseType ?? typeof(object);
            l.RawGetInteger(LuaRegistry.Index, metas[t].reference);
            l.SetMetaTable(-2);
            l.PushCopy(-1);
            l.RawSetInteger(-3, id);
            l.Remove(-2);
        }

        internal void PushVar(Lua l, object o)
        {
            switch (o)
            {
                case string s: l.PushString(s); break;
                case bool b: l.PushBoolean(b); break;
                case sbyte or byte or short or ushort or int or uint or long: l.PushInteger(Convert.ToInt64(o)); break;
                case float or double or decimal: l.PushNumber(Convert.ToDouble(o)); break;
                case LuaBaseRef r: l.RawGetInteger(LuaRegistry.Index, r.reference); break;
                case KeraLua.LuaFunction f: l.PushCFunction(f); break;
                default: Push(l, o); break;
            }
        }

        internal object ToVar(Lua l, int i)
        {
            switch (l.Type(i))
            {
                case LuaType.Boolean: return l.ToBoolean(i);
                case LuaType.Number: return l.ToNumber(i);
                case LuaType.String: return l.ToString(i, false);
                case LuaType.UserData: return Obj(l, i);
                case LuaType.Function:
                    l.PushCopy(i);
                    return new LuaFunction(this, l.Ref(LuaRegistry.Index));
                case LuaType.Table:
                    l.PushCopy(i);
                    return new LuaTable(this, l.Ref(LuaRegistry.Index));
                default: return null;
            }
        }

        /// <summary>The C# object of a userdata this state made, else null.</summary>
        internal object Obj(Lua l, int i)
        {
            if (l.Type(i) != LuaType.UserData || l.GetMetaField(i, ".get") == LuaType.Nil) return null;
            l.Pop(1);
            objs.TryGetValue(Marshal.ReadInt32(l.ToUserData(i)), out object o);
            return o;
        }

        internal Delegate CheckDelegate(Type t, Lua l, int i)
        {
            if (l.Type(i) != LuaType.Function) return (Delegate)ToLua.CheckObject(l.Handle, i, t);
            var key = (t, l.ToPointer(i));
            if (!delegates.TryGetValue(key, out Delegate d))
                delegates[key] = d = Create(t, (LuaFunction)ToVar(l, i));
            return d;
        }

        internal static Delegate Create(Type t, LuaFunction f)
        {
            if (!Creators.TryGetValue(t, out var create)) throw new LuaException($"Delegate {t.FullName} not register");
            return f == null ? null : create(f);
        }

        internal LuaException TypeError(Lua l, int i, string expected)
        {
            object o = Obj(l, i);
            return new LuaException($"bad argument #{i} to '{func}' ({expected} expected, got {(o == null ? l.TypeName(i) : o.GetType().Name)})");
        }

        // Reference identity for objects, value equality for boxed values (an enum value is one userdata).
        class Same : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y) { return x is ValueType ? x.Equals(y) : ReferenceEquals(x, y); }

            public int GetHashCode(object o) { return o is ValueType ? o.GetHashCode() : RuntimeHelpers.GetHashCode(o); }
        }
    }
}
