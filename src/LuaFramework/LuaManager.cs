using LuaInterface;
using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// Home of the game's Lua state: starts it, registers every wrap and the delegate factory, and
    /// finds scripts where the launch step unpacks them (persistentDataPath/LuaScripts/lua).
    /// </summary>
    public class LuaManager : Manager
    {
        public LuaState lua;

        void Awake()
        {
            lua = new LuaState();
            AStarPointWrap.Register(lua);
            TouchModeWrap.Register(lua);
            UIImageGrayWrap.Register(lua);
            LuaFramework_SoundManagerWrap.Register(lua);
            UnionAdMgrWrap.Register(lua);
            UnionAdMgr_IOSWrap.Register(lua);
            FrameWorkUI_EnhancedScrollerLuaDelegateWrap.Register(lua);
            DelegateFactory.Init();
            lua.AddSearchPath(Application.persistentDataPath + "/LuaScripts/lua");
        }

        /// <summary>
        /// Calls module.func, requiring the module first when its global is nil; null when there
        /// is no such function, else the function's results.
        /// </summary>
        public object[] CallMethod(string module, string func, params object[] args)
        {
            if (lua[module] == null)
            {
                lua.Require(module);
            }
            LuaFunction f = lua.GetFunction(module + "." + func);
            return f == null ? null : f.LazyCall(args);
        }

        void OnDestroy()
        {
            lua.Dispose();
        }
    }
}
