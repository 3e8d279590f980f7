/*
 * Exposes the AStarPoint class to Lua scripts through the ToLua binding layer, as a constructor
 * plus eleven fields that Lua can read and write. Register runs once per LuaState and maps each
 * Lua name to a static callback. Every callback follows the same stack convention: the AStarPoint
 * instance sits in slot 1, a new value (for setters) sits in slot 2, and the return value is the
 * number of results pushed back. Any .NET exception inside a callback is caught and handed to the
 * ToLua exception helper instead of escaping into native Lua code.
 */
using LuaInterface;
using System;
using UnityEngine;


public class AStarPointWrap
{
	public static void Register(LuaState L)
	{
		// Opens the class table with System.Object as its base; every RegFunction and RegVar call
		// must stay between this and EndClass, or the names land outside the AStarPoint table.
		L.BeginClass(typeof(AStarPoint), typeof(System.Object));
		// Lua calls AStarPoint.New(x, y) to reach the constructor, and __tostring routes
		// tostring(point) through the generic ToString helper.
		L.RegFunction("New", new LuaCSFunction(_CreateAStarPoint));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// Each RegVar pairs a getter and a setter, so reading point.mParentPoint in Lua calls
		// get_mParentPoint and assigning to it calls set_mParentPoint.
		L.RegVar("mParentPoint", new LuaCSFunction(get_mParentPoint), new LuaCSFunction(set_mParentPoint));
		L.RegVar("mGameObject", new LuaCSFunction(get_mGameObject), new LuaCSFunction(set_mGameObject));
		L.RegVar("mF", new LuaCSFunction(get_mF),new LuaCSFunction(set_mF));
		L.RegVar("mG", new LuaCSFunction(get_mG), new LuaCSFunction(set_mG));
		L.RegVar("mH", new LuaCSFunction(get_mH), new LuaCSFunction(set_mH));
		L.RegVar("mPosition", new LuaCSFunction(get_mPosition), new LuaCSFunction(set_mPosition));
		L.RegVar("mPositionX", new LuaCSFunction(get_mPositionX), new LuaCSFunction(set_mPositionX));
		L.RegVar("mPositionY", new LuaCSFunction(get_mPositionY), new LuaCSFunction(set_mPositionY));
		L.RegVar("transformPosition", new LuaCSFunction(get_transformPosition), new LuaCSFunction(set_transformPosition));
		L.RegVar("mIsObstacle", new LuaCSFunction(get_mIsObstacle), new LuaCSFunction(set_mIsObstacle));
		L.EndClass();
	}

	/// <summary>
	/// Marks the callback as invoked from native code, which ahead-of-time compiled platforms need
	/// in order to marshal the delegate.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateAStarPoint(IntPtr L)
	{
		try
		{
			// lua_gettop gives the number of arguments Lua passed to New.
			int count = LuaDLL.lua_gettop(L);

			// Only the two-argument form is accepted; zero, one or three arguments all fall
			// through to luaL_throw.
			if (count == 2)
			{
				// luaL_checknumber raises a Lua error on a non-number; the cast to int truncates
				// toward zero, so New(3.7, -2.5) builds a point at 3, -2.
				int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
				int arg1 = (int)LuaDLL.luaL_checknumber(L, 2);
				AStarPoint obj = new AStarPoint(arg0, arg1);
				ToLua.PushObject(L, obj);
				// Returning 1 tells Lua that one value, the new point, is on the stack.
				return 1;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: AStarPoint.New");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mParentPoint(IntPtr L)
	{
		// Declared outside the try so the catch block can pass along whatever was read from slot
		// 1, still null if ToObject threw or slot 1 was nil.
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			// A non-AStarPoint in slot 1 throws InvalidCastException here, and a nil one throws
			// NullReferenceException on the next line; both land in the catch below.
			AStarPoint obj = (AStarPoint)o;
			AStarPoint ret = obj.mParentPoint;
			// mParentPoint may be unset, in which case a null reference is pushed.
			ToLua.PushObject(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mParentPoint on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mGameObject(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			AStarPoint obj = (AStarPoint)o;
			GameObject ret = obj.mGameObject;
			ToLua.PushSealed(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mGameObject on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mF(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AStarPoint obj = (AStarPoint)o;
			float ret = obj.mF;
			// The float is widened to a Lua number (double), so reading it back is exact.
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mF on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mG(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AStarPoint obj = (AStarPoint)o;
			float ret = obj.mG;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mG on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mH(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AStarPoint obj = (AStarPoint)o;
			float ret = obj.mH;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mH on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mPosition(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AStarPoint obj = (AStarPoint)o;
			Vector2 ret = obj.mPosition;
			// Vector2 is a struct, so Lua receives a copy; changes made to that copy reach the
			// point only through set_mPosition.
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mPosition on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mPositionX(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AStarPoint obj = (AStarPoint)o;
			int ret = obj.mPositionX;
			// Pushed as a Lua integer rather than a floating-point number, unlike the mF, mG and
			// mH getters.
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mPositionX on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mPositionY(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AStarPoint obj = (AStarPoint)o;
			int ret = obj.mPositionY;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mPositionY on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_transformPosition(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AStarPoint obj = (AStarPoint)o;
			Vector3 ret = obj.transformPosition;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index transformPosition on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mIsObstacle(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AStarPoint obj = (AStarPoint)o;
			bool ret = obj.mIsObstacle;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mIsObstacle on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mParentPoint(IntPtr L)
	{
		object o = null;	
		try
		{
			o = ToLua.ToObject(L, 1);
			AStarPoint obj = (AStarPoint)o;
			// CheckObject reads slot 2 as an AStarPoint, so a value of the wrong type in slot 2 is
			// rejected.
			AStarPoint arg0 = (AStarPoint)ToLua.CheckObject<AStarPoint>(L, 2);
			obj.mParentPoint = arg0;
			// Setters push nothing, so they return 0.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mParentPoint on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mGameObject(IntPtr L)
	{
		object o = null;	
		try
		{
			o = ToLua.ToObject(L, 1);
			AStarPoint obj = (AStarPoint)o;
			GameObject arg0 = (GameObject)ToLua.CheckObject(L, 2,typeof(GameObject));
			obj.mGameObject = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mGameObject on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mF(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AStarPoint obj = (AStarPoint)o;
			// Narrowed from double to float, so a value such as 0.1 comes back from get_mF as the
			// nearest float, not the exact double.
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.mF = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mF on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mG(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AStarPoint obj = (AStarPoint)o;
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.mG = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mG on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mH(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AStarPoint obj = (AStarPoint)o;
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.mH = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mH on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mPosition(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AStarPoint obj = (AStarPoint)o;
			// The Vector2 is read from slot 2 by value, and the whole position is replaced at
			// once.
			Vector2 arg0 = ToLua.ToVector2(L, 2);
			obj.mPosition = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mPosition on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mPositionX(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AStarPoint obj = (AStarPoint)o;
			// Truncates like the constructor does, so assigning 4.9 stores 4 and assigning -0.5
			// stores 0.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.mPositionX = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mPositionX on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mPositionY(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AStarPoint obj = (AStarPoint)o;
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.mPositionY = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mPositionY on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_transformPosition(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AStarPoint obj = (AStarPoint)o;
			// Same pattern as set_mPosition, but with a three-component Vector3.
			Vector3 arg0 = ToLua.ToVector3(L, 2);
			obj.transformPosition = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index transformPosition on a nil value");
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mIsObstacle(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AStarPoint obj = (AStarPoint)o;
			// luaL_checkboolean takes slot 2 as a bool for the obstacle flag.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.mIsObstacle = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index mIsObstacle on a nil value");
		}
	}
}
