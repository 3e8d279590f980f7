/*
 * Exposes the UnionAdMgr_IOS type to Lua through the ToLua binding library. Register builds the
 * Lua-side class table, and every other method is a static Lua C function: it reads its arguments
 * from the Lua stack at L, calls into UnionAdMgr_IOS, pushes any result and returns how many
 * values it pushed. Instance wrappers expect the object in stack slot 1, as in the colon call
 * obj:Method(), while Instance, UpdateCheck and the unionQueue accessors act on static members.
 * Exceptions inside the wrappers are caught and handed to toluaL_exception, which turns them into
 * Lua errors. The two handler properties work as a pair: the getter yields an EventObject, and the
 * setter accepts an EventObject whose op says Add or Sub and then subscribes or unsubscribes a
 * delegate made by the two factory functions.
 */
using System;
using LuaInterface;

public class UnionAdMgr_IOSWrap
{
	public static void Register(LuaState L)
	{
		// Opens the class table for UnionAdMgr_IOS with object as its base type; every RegFunction
		// and RegVar until EndClass lands in this table.
		L.BeginClass(typeof(UnionAdMgr_IOS), typeof(object), null);
		L.RegFunction("RewardADReady", RewardADReady);
		L.RegFunction("FullScreeVideoReady", FullScreeVideoReady);
		L.RegFunction("FullScreenVideoAdLoaded", FullScreenVideoAdLoaded);
		L.RegFunction("UnionRewardAdHandlerLoaded", UnionRewardAdHandlerLoaded);
		L.RegFunction("Instance", Instance);
		L.RegFunction("UpdateCheck", UpdateCheck);
		L.RegFunction("LoadFullScreenVideoAd", LoadFullScreenVideoAd);
		L.RegFunction("ShowFullScreenVideoAd", ShowFullScreenVideoAd);
		L.RegFunction("LoadRewardAd", LoadRewardAd);
		L.RegFunction("ShowRewardAd", ShowRewardAd);
		L.RegFunction("DisposeRewardAds", DisposeRewardAds);
		L.RegFunction("DisposeFullScreenVideoAd", DisposeFullScreenVideoAd);
		L.RegFunction("PrintLog", PrintLog);
		// The constructor is reachable from Lua as UnionAdMgr_IOS.New(), and __tostring lets Lua
		// print instances through ToLua's shared formatter.
		L.RegFunction("New", _CreateUnionAdMgr_IOS);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		// Each RegVar pairs a getter and setter, so reading or assigning the named field from Lua
		// runs the matching get_ or set_ function below.
		L.RegVar("unionQueue", get_unionQueue, set_unionQueue);
		L.RegVar("FullScreenVideoID", get_FullScreenVideoID, set_FullScreenVideoID);
		L.RegVar("RewardAdID", get_RewardAdID, set_RewardAdID);
		L.RegVar("unionFullScreenHandler", get_unionFullScreenHandler, set_unionFullScreenHandler);
		L.RegVar("unionRewardAdHandler", get_unionRewardAdHandler, set_unionRewardAdHandler);
		// These entries let Lua build delegates of the two handler types from Lua functions, which
		// is what the handler setters need for Add and Sub.
		L.RegFunction("UnionRewardAdHandler", UnionAdMgr_IOS_UnionRewardAdHandler);
		L.RegFunction("UnionFullScreenHandler", UnionAdMgr_IOS_UnionFullScreenHandler);
		L.EndClass();
	}

	/// <summary>
	/// The attribute is required so this static method can be handed to native Lua as a callback
	/// under ahead-of-time compilation.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUnionAdMgr_IOS(IntPtr L)
	{
		try
		{
			// lua_gettop gives the number of arguments passed; only the zero-argument form is
			// accepted, and any argument makes New raise a Lua error.
			int count = LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				UnionAdMgr_IOS obj = new UnionAdMgr_IOS();
				ToLua.PushObject(L, obj);
				// The return value is the count of results pushed, here the single new object.
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: UnionAdMgr_IOS.New");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RewardADReady(IntPtr L)
	{
		try
		{
			// Exactly one stack value, the object itself, is allowed; calling with a dot instead
			// of a colon leaves slot 1 empty and fails here.
			ToLua.CheckArgsCount(L, 1);
			// CheckObject raises a Lua error if slot 1 is not a UnionAdMgr_IOS.
			UnionAdMgr_IOS obj = (UnionAdMgr_IOS)ToLua.CheckObject<UnionAdMgr_IOS>(L, 1);
			bool o = obj.RewardADReady();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FullScreeVideoReady(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UnionAdMgr_IOS obj = (UnionAdMgr_IOS)ToLua.CheckObject<UnionAdMgr_IOS>(L, 1);
			bool o = obj.FullScreeVideoReady();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FullScreenVideoAdLoaded(IntPtr L)
	{
		try
		{
			// Three slots are required: the object, a number and a string.
			ToLua.CheckArgsCount(L, 3);
			UnionAdMgr_IOS obj = (UnionAdMgr_IOS)ToLua.CheckObject<UnionAdMgr_IOS>(L, 1);
			// luaL_checknumber returns a double, and the cast truncates toward zero, so 2.9 from
			// Lua arrives as 2.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			obj.FullScreenVideoAdLoaded(arg0, arg1);
			// Nothing is pushed, so the Lua call returns no values.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnionRewardAdHandlerLoaded(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			UnionAdMgr_IOS obj = (UnionAdMgr_IOS)ToLua.CheckObject<UnionAdMgr_IOS>(L, 1);
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			obj.UnionRewardAdHandlerLoaded(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Instance(IntPtr L)
	{
		try
		{
			// This is static, so no object is on the stack and it is called with a dot, as
			// UnionAdMgr_IOS.Instance().
			ToLua.CheckArgsCount(L, 0);
			UnionAdMgr_IOS o = UnionAdMgr_IOS.Instance();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UpdateCheck(IntPtr L)
	{
		try
		{
			// Any argument at all makes this static call fail the count check.
			ToLua.CheckArgsCount(L, 0);
			UnionAdMgr_IOS.UpdateCheck();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadFullScreenVideoAd(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UnionAdMgr_IOS obj = (UnionAdMgr_IOS)ToLua.CheckObject<UnionAdMgr_IOS>(L, 1);
			obj.LoadFullScreenVideoAd();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowFullScreenVideoAd(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UnionAdMgr_IOS obj = (UnionAdMgr_IOS)ToLua.CheckObject<UnionAdMgr_IOS>(L, 1);
			obj.ShowFullScreenVideoAd();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadRewardAd(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UnionAdMgr_IOS obj = (UnionAdMgr_IOS)ToLua.CheckObject<UnionAdMgr_IOS>(L, 1);
			obj.LoadRewardAd();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowRewardAd(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UnionAdMgr_IOS obj = (UnionAdMgr_IOS)ToLua.CheckObject<UnionAdMgr_IOS>(L, 1);
			obj.ShowRewardAd();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DisposeRewardAds(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UnionAdMgr_IOS obj = (UnionAdMgr_IOS)ToLua.CheckObject<UnionAdMgr_IOS>(L, 1);
			obj.DisposeRewardAds();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DisposeFullScreenVideoAd(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UnionAdMgr_IOS obj = (UnionAdMgr_IOS)ToLua.CheckObject<UnionAdMgr_IOS>(L, 1);
			obj.DisposeFullScreenVideoAd();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PrintLog(IntPtr L)
	{
		try
		{
			// Two slots: the object and the message string.
			ToLua.CheckArgsCount(L, 2);
			UnionAdMgr_IOS obj = (UnionAdMgr_IOS)ToLua.CheckObject<UnionAdMgr_IOS>(L, 1);
			string arg0 = ToLua.CheckString(L, 2);
			obj.PrintLog(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_unionQueue(IntPtr L)
	{
		try
		{
			// The static field is read directly; whatever is on the stack is not consulted.
			ToLua.PushObject(L, UnionAdMgr_IOS.unionQueue);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_FullScreenVideoID(IntPtr L)
	{
		object o = null;

		try
		{
			// ToObject does not type-check the way CheckObject does; if slot 1 is nil, the field
			// access throws and the catch passes o with the nil-index message so the Lua error
			// names the field.
			o = ToLua.ToObject(L, 1);
			UnionAdMgr_IOS obj = (UnionAdMgr_IOS)o;
			string ret = obj.FullScreenVideoID;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index FullScreenVideoID on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_RewardAdID(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnionAdMgr_IOS obj = (UnionAdMgr_IOS)o;
			string ret = obj.RewardAdID;
			LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index RewardAdID on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_unionFullScreenHandler(IntPtr L)
	{
		// The getter ignores the object and pushes a fresh EventObject tagged only with the
		// delegate type, so reading the event from Lua never exposes its current subscribers.
		ToLua.Push(L, new EventObject(typeof(UnionAdMgr_IOS.UnionFullScreenHandler)));
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_unionRewardAdHandler(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(UnionAdMgr_IOS.UnionRewardAdHandler)));
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_unionQueue(IntPtr L)
	{
		try
		{
			// For a static field the assigned value sits in slot 2; CheckObject rejects a value
			// that is not a Queue<Action>.
			System.Collections.Generic.Queue<System.Action> arg0 = (System.Collections.Generic.Queue<System.Action>)ToLua.CheckObject<System.Collections.Generic.Queue<System.Action>>(L, 2);
			UnionAdMgr_IOS.unionQueue = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_FullScreenVideoID(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnionAdMgr_IOS obj = (UnionAdMgr_IOS)o;
			// The new value is in slot 2, after the object in slot 1.
			string arg0 = ToLua.CheckString(L, 2);
			obj.FullScreenVideoID = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index FullScreenVideoID on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_RewardAdID(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UnionAdMgr_IOS obj = (UnionAdMgr_IOS)o;
			string arg0 = ToLua.CheckString(L, 2);
			obj.RewardAdID = arg0;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o, "attempt to index RewardAdID on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_unionFullScreenHandler(IntPtr L)
	{
		try
		{
			UnionAdMgr_IOS obj = (UnionAdMgr_IOS)ToLua.CheckObject(L, 1, typeof(UnionAdMgr_IOS));
			EventObject op = null;

			// A plain function or other non-userdata value is refused with the message below, so
			// direct assignment cannot replace the handler list.
			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				// If slot 2 holds userdata of some other type, this cast throws and the catch
				// turns it into a Lua error.
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'UnionAdMgr_IOS.unionFullScreenHandler' can only appear on the left hand side of += or -= when used outside of the type 'UnionAdMgr_IOS'");
			}

			// An EventObject whose op is neither Add nor Sub falls through both branches and
			// leaves the subscribers unchanged.
			if (op.op == EventOp.Add)
			{
				// op.func must be a delegate of exactly this handler type; a delegate of another
				// type makes the cast throw.
				UnionAdMgr_IOS.UnionFullScreenHandler ev = (UnionAdMgr_IOS.UnionFullScreenHandler)op.func;
				obj.unionFullScreenHandler += ev;
			}
			else if (op.op == EventOp.Sub)
			{
				UnionAdMgr_IOS.UnionFullScreenHandler ev = (UnionAdMgr_IOS.UnionFullScreenHandler)op.func;
				obj.unionFullScreenHandler -= ev;
			}

			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_unionRewardAdHandler(IntPtr L)
	{
		try
		{
			UnionAdMgr_IOS obj = (UnionAdMgr_IOS)ToLua.CheckObject(L, 1, typeof(UnionAdMgr_IOS));
			EventObject op = null;

			// Same protocol as the full-screen handler setter: only EventObject userdata in slot 2
			// is accepted.
			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				op = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'UnionAdMgr_IOS.unionRewardAdHandler' can only appear on the left hand side of += or -= when used outside of the type 'UnionAdMgr_IOS'");
			}

			// Add subscribes and Sub unsubscribes; any other op changes nothing and still returns
			// 0.
			if (op.op == EventOp.Add)
			{
				UnionAdMgr_IOS.UnionRewardAdHandler ev = (UnionAdMgr_IOS.UnionRewardAdHandler)op.func;
				obj.unionRewardAdHandler += ev;
			}
			else if (op.op == EventOp.Sub)
			{
				UnionAdMgr_IOS.UnionRewardAdHandler ev = (UnionAdMgr_IOS.UnionRewardAdHandler)op.func;
				obj.unionRewardAdHandler -= ev;
			}

			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnionAdMgr_IOS_UnionRewardAdHandler(IntPtr L)
	{
		try
		{
			// The argument count chooses between a bare Lua function and a function with a self
			// table.
			int count = LuaDLL.lua_gettop(L);
			LuaFunction func = ToLua.CheckLuaFunction(L, 1);

			if (count == 1)
			{
				Delegate arg0 = DelegateTraits<UnionAdMgr_IOS.UnionRewardAdHandler>.Create(func);
				ToLua.Push(L, arg0);
			}
			else
			{
				// With two or more arguments, slot 2 must be a table; any extra arguments after it
				// are ignored.
				LuaTable self = ToLua.CheckLuaTable(L, 2);
				// Create is given the table along with the function, so the call binds the table
				// as self when the delegate fires.
				Delegate arg0 = DelegateTraits<UnionAdMgr_IOS.UnionRewardAdHandler>.Create(func, self);
				ToLua.Push(L, arg0);
			}

			// Both branches push exactly one delegate, so the function always reports one result.
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnionAdMgr_IOS_UnionFullScreenHandler(IntPtr L)
	{
		try
		{
			// Same two forms as the reward handler factory: one argument gives a plain delegate,
			// two give one bound to a table.
			int count = LuaDLL.lua_gettop(L);
			LuaFunction func = ToLua.CheckLuaFunction(L, 1);

			if (count == 1)
			{
				Delegate arg0 = DelegateTraits<UnionAdMgr_IOS.UnionFullScreenHandler>.Create(func);
				ToLua.Push(L, arg0);
			}
			else
			{
				// A non-table in slot 2 raises a Lua error through CheckLuaTable.
				LuaTable self = ToLua.CheckLuaTable(L, 2);
				Delegate arg0 = DelegateTraits<UnionAdMgr_IOS.UnionFullScreenHandler>.Create(func, self);
				ToLua.Push(L, arg0);
			}

			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
