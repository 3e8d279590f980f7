/*
 * Exposes FrameWorkUI.EnhancedScrollerLuaDelegate to Lua through the ToLua binding layer. Register
 * installs static callbacks that Lua invokes with a raw state pointer. Each callback reads its
 * arguments from the Lua stack by position, calls into the C# object, pushes any result and
 * returns the number of values it pushed. Exceptions thrown in C# are passed to toluaL_exception
 * inside each callback instead of escaping it. Register must run on a LuaState before Lua code can
 * call New, the three methods or the three delegate fields.
 */
using System;
using LuaInterface;

public class FrameWorkUI_EnhancedScrollerLuaDelegateWrap {
	public static void Register(LuaState L) {
		// Every RegFunction and RegVar call attaches to the class opened here, so all of them must
		// stay between BeginClass and EndClass.
		L.BeginClass(typeof(FrameWorkUI.EnhancedScrollerLuaDelegate), typeof(System.Object));
		L.RegFunction("GetNumberOfCells", GetNumberOfCells);
		L.RegFunction("GetCellViewSize", GetCellViewSize);
		L.RegFunction("GetCellView", GetCellView);
		// Lua constructs instances with New, which maps to the constructor wrapper below.
		L.RegFunction("New", _CreateFrameWorkUI_EnhancedScrollerLuaDelegate);
		L.RegFunction("__tostring", ToLua.op_ToString);
		// Each RegVar pairs a getter with a setter, so Lua reads and assigns these delegate fields
		// like ordinary table fields.
		L.RegVar("GetNumberOfCellsFunc", get_GetNumberOfCellsFunc, set_GetNumberOfCellsFunc);
		L.RegVar("GetCellViewSizeFunc", get_GetCellViewSizeFunc, set_GetCellViewSizeFunc);
		L.RegVar("GetCellViewFunc", get_GetCellViewFunc, set_GetCellViewFunc);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateFrameWorkUI_EnhancedScrollerLuaDelegate(IntPtr L) {
		try {
			int count = LuaDLL.lua_gettop(L);

			// Only the exact three-argument form is accepted; New(f1, f2) gives a count of 2 and
			// reaches the invalid-arguments error.
			if (count == 3)
			{
				// CheckDelegate turns the Lua value at the given stack slot into the named C#
				// delegate type, so slot order must match the constructor's parameter order.
				FrameWorkUI.GetNumberOfCellsDelegate arg0 = (FrameWorkUI.GetNumberOfCellsDelegate)ToLua.CheckDelegate<FrameWorkUI.GetNumberOfCellsDelegate>(L, 1);
				FrameWorkUI.GetCellViewSizeDelegate arg1 = (FrameWorkUI.GetCellViewSizeDelegate)ToLua.CheckDelegate<FrameWorkUI.GetCellViewSizeDelegate>(L, 2);
				FrameWorkUI.GetCellViewDelegate arg2 = (FrameWorkUI.GetCellViewDelegate)ToLua.CheckDelegate<FrameWorkUI.GetCellViewDelegate>(L, 3);
				FrameWorkUI.EnhancedScrollerLuaDelegate obj = new FrameWorkUI.EnhancedScrollerLuaDelegate(arg0, arg1, arg2);
				ToLua.PushObject(L, obj);
				// Returning 1 tells Lua that one value, the new object, was pushed.
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: FrameWorkUI.EnhancedScrollerLuaDelegate.New");
			}
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetNumberOfCells(IntPtr L) {
		try {
			// Lua method syntax obj:GetNumberOfCells(scroller) passes obj as slot 1, which is why
			// two arguments are required, not one.
			ToLua.CheckArgsCount(L, 2);
			FrameWorkUI.EnhancedScrollerLuaDelegate obj = (FrameWorkUI.EnhancedScrollerLuaDelegate)ToLua.CheckObject<FrameWorkUI.EnhancedScrollerLuaDelegate>(L, 1);
			FrameWorkUI.EnhancedScroller arg0 = (FrameWorkUI.EnhancedScroller)ToLua.CheckObject<FrameWorkUI.EnhancedScroller>(L, 2);
			int o = obj.GetNumberOfCells(arg0);
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetCellViewSize(IntPtr L) {
		try {
			ToLua.CheckArgsCount(L, 3);
			FrameWorkUI.EnhancedScrollerLuaDelegate obj = (FrameWorkUI.EnhancedScrollerLuaDelegate)ToLua.CheckObject<FrameWorkUI.EnhancedScrollerLuaDelegate>(L, 1);
			FrameWorkUI.EnhancedScroller arg0 = (FrameWorkUI.EnhancedScroller)ToLua.CheckObject<FrameWorkUI.EnhancedScroller>(L, 2);
			// luaL_checknumber yields a double and the cast truncates toward zero, so 2.7 arrives
			// as index 2 and -0.5 as 0.
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			float o = obj.GetCellViewSize(arg0, arg1);
			LuaDLL.lua_pushnumber(L, o);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetCellView(IntPtr L) {
		try {
			// Four slots: the receiver, the scroller and two integer arguments, each read in the
			// same truncating way.
			ToLua.CheckArgsCount(L, 4);
			FrameWorkUI.EnhancedScrollerLuaDelegate obj = (FrameWorkUI.EnhancedScrollerLuaDelegate)ToLua.CheckObject<FrameWorkUI.EnhancedScrollerLuaDelegate>(L, 1);
			FrameWorkUI.EnhancedScroller arg0 = (FrameWorkUI.EnhancedScroller)ToLua.CheckObject<FrameWorkUI.EnhancedScroller>(L, 2);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			int arg2 = (int)LuaDLL.luaL_checknumber(L, 4);
			FrameWorkUI.EnhancedScrollerCellView o = obj.GetCellView(arg0, arg1, arg2);
			ToLua.Push(L, o);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_GetNumberOfCellsFunc(IntPtr L) {
		// o is declared outside the try so the catch can hand it, possibly still null, to
		// toluaL_exception together with the nil-index message.
		object o = null;

		try {
			// ToObject does no type check; a wrong type fails at the cast below and a nil receiver
			// fails when the field is read, and both exceptions land in the catch.
			o = ToLua.ToObject(L, 1);
			FrameWorkUI.EnhancedScrollerLuaDelegate obj = (FrameWorkUI.EnhancedScrollerLuaDelegate)o;
			FrameWorkUI.GetNumberOfCellsDelegate ret = obj.GetNumberOfCellsFunc;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index GetNumberOfCellsFunc on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_GetCellViewSizeFunc(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			FrameWorkUI.EnhancedScrollerLuaDelegate obj = (FrameWorkUI.EnhancedScrollerLuaDelegate)o;
			FrameWorkUI.GetCellViewSizeDelegate ret = obj.GetCellViewSizeFunc;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index GetCellViewSizeFunc on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_GetCellViewFunc(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			FrameWorkUI.EnhancedScrollerLuaDelegate obj = (FrameWorkUI.EnhancedScrollerLuaDelegate)o;
			FrameWorkUI.GetCellViewDelegate ret = obj.GetCellViewFunc;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index GetCellViewFunc on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_GetNumberOfCellsFunc(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			FrameWorkUI.EnhancedScrollerLuaDelegate obj = (FrameWorkUI.EnhancedScrollerLuaDelegate)o;
			// For a field assignment, slot 1 is the instance and slot 2 is the value being
			// assigned, which must convert to this delegate type.
			FrameWorkUI.GetNumberOfCellsDelegate arg0 = (FrameWorkUI.GetNumberOfCellsDelegate)ToLua.CheckDelegate<FrameWorkUI.GetNumberOfCellsDelegate>(L, 2);
			obj.GetNumberOfCellsFunc = arg0;
			// A setter pushes nothing, so it returns 0.
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index GetNumberOfCellsFunc on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_GetCellViewSizeFunc(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			FrameWorkUI.EnhancedScrollerLuaDelegate obj = (FrameWorkUI.EnhancedScrollerLuaDelegate)o;
			FrameWorkUI.GetCellViewSizeDelegate arg0 = (FrameWorkUI.GetCellViewSizeDelegate)ToLua.CheckDelegate<FrameWorkUI.GetCellViewSizeDelegate>(L, 2);
			obj.GetCellViewSizeFunc = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index GetCellViewSizeFunc on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_GetCellViewFunc(IntPtr L) {
		object o = null;

		try {
			o = ToLua.ToObject(L, 1);
			FrameWorkUI.EnhancedScrollerLuaDelegate obj = (FrameWorkUI.EnhancedScrollerLuaDelegate)o;
			FrameWorkUI.GetCellViewDelegate arg0 = (FrameWorkUI.GetCellViewDelegate)ToLua.CheckDelegate<FrameWorkUI.GetCellViewDelegate>(L, 2);
			// The new delegate replaces the old one, so later GetCellView calls through this
			// object use it.
			obj.GetCellViewFunc = arg0;
			return 0;
		}
		catch(Exception e) {
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index GetCellViewFunc on a nil value");
		}
	}
}
