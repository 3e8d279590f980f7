/*
 * Registers a static Lua library whose SetUIGray and Recovery functions each take exactly one UI
 * Image from Lua and pass it to the matching UIImageGray method.
 */
using System;
using LuaInterface;
using UnityEngine.UI;

public class UIImageGrayWrap
{
	public static void Register(LuaState L)
	{
		L.BeginStaticLibs("UIImageGray");
		L.RegFunction("SetUIGray", new LuaCSFunction(UIImageGrayWrap.SetUIGray));
		L.RegFunction("Recovery", new LuaCSFunction(UIImageGrayWrap.Recovery));
		L.EndStaticLibs();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetUIGray(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			Image image = (Image)ToLua.CheckObject<Image>(L, 1);
			UIImageGray.SetUIGray(image);
			// Returning 0 means no values are pushed back to Lua.
			return 0;
		}
		catch (Exception e)
		{
			// Turns a C# exception, including argument-check failures, into a Lua error.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Recovery(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			Image image = (Image)ToLua.CheckObject<Image>(L, 1);
			UIImageGray.Recovery(image);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
