using System;
using LuaInterface;
using UnityEngine;
/// <summary>
/// Auto generate by tolua, do not edit it.
/// </summary>
public class TouchModeWrap
{
    public static void Register(LuaState L)
    {
        L.BeginEnum(typeof(TouchMode));
        L.RegVar("On", get_On, null);
        L.RegVar("Off", get_Off, null);
        L.RegFunction("IntToEnum", IntToEnum);
        L.EndEnum();
        TypeTraits<TouchMode>.Check = CheckType;
        StackTraits<TouchMode>.Push = Push;
    }

    static void Push(IntPtr L, TouchMode arg)
    {
        ToLua.Push(L, arg);
    }

    static bool CheckType(IntPtr L, int pos)
    {
        return TypeChecker.CheckEnumType(typeof(TouchMode), L, pos);
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_On(IntPtr L)
    {
        ToLua.Push(L, TouchMode.On);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_Off(IntPtr L)
    {
        ToLua.Push(L, TouchMode.Off);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int IntToEnum(IntPtr L)
    {
        int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
        TouchMode o = (TouchMode)arg0;
        ToLua.Push(L, o);
        return 1;
    }
}
