/*
 * Exposes UnionAdMgr to Lua through the ToLua binding layer. Register declares the class, its
 * methods, a constructor, five properties and two delegate factories, mapping each Lua name to a
 * static callback below. Each callback reads its arguments from the Lua stack, checks their count
 * and types, calls the matching UnionAdMgr member, pushes any result, and returns how many values
 * it pushed. Most callbacks catch exceptions and turn them into Lua errors. Events are changed
 * only by += / -= style operations carried by an EventObject, and the delegate factories turn Lua
 * functions into handler delegates for them.
 */
using System;
using System.Collections.Generic;
using LuaInterface;

public class UnionAdMgrWrap
{
	public UnionAdMgrWrap()
	{
	}

	/// <summary>
	/// All RegFunction and RegVar calls must sit between BeginClass and EndClass so they attach to
	/// the UnionAdMgr table, whose base is System.Object; "New" maps to _CreateUnionAdMgr and
	/// "__tostring" uses ToLua's default formatter.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UnionAdMgr), typeof(System.Object));
		L.RegFunction("RewardADReady", new LuaCSFunction(UnionAdMgrWrap.RewardADReady));
		L.RegFunction("FullScreeVideoReady", new LuaCSFunction(UnionAdMgrWrap.FullScreeVideoReady));
		L.RegFunction("FullScreenVideoAdLoaded", new LuaCSFunction(UnionAdMgrWrap.FullScreenVideoAdLoaded));
		L.RegFunction("UnionRewardAdHandlerLoaded", new LuaCSFunction(UnionAdMgrWrap.UnionRewardAdHandlerLoaded));
		L.RegFunction("Instance", new LuaCSFunction(UnionAdMgrWrap.Instance));
		L.RegFunction("UpdateCheck", new LuaCSFunction(UnionAdMgrWrap.UpdateCheck));
		L.RegFunction("LoadFullScreenVideoAd", new LuaCSFunction(UnionAdMgrWrap.LoadFullScreenVideoAd));
		L.RegFunction("ShowFullScreenVideoAd", new LuaCSFunction(UnionAdMgrWrap.ShowFullScreenVideoAd));
		L.RegFunction("LoadRewardAd", new LuaCSFunction(UnionAdMgrWrap.LoadRewardAd));
		L.RegFunction("ShowRewardAd", new LuaCSFunction(UnionAdMgrWrap.ShowRewardAd));
		L.RegFunction("DisposeRewardAds", new LuaCSFunction(UnionAdMgrWrap.DisposeRewardAds));
		L.RegFunction("DisposeFullScreenVideoAd", new LuaCSFunction(UnionAdMgrWrap.DisposeFullScreenVideoAd));
		L.RegFunction("PrintLog", new LuaCSFunction(UnionAdMgrWrap.PrintLog));
		L.RegFunction("New", new LuaCSFunction(UnionAdMgrWrap._CreateUnionAdMgr));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// Each RegVar pairs a getter with a setter; unionQueue is static on UnionAdMgr, while the
		// two IDs and two events belong to an instance.
		L.RegVar("unionQueue", new LuaCSFunction(UnionAdMgrWrap.get_unionQueue), new LuaCSFunction(UnionAdMgrWrap.set_unionQueue));
		L.RegVar("FullScreenVideoID", new LuaCSFunction(UnionAdMgrWrap.get_FullScreenVideoID), new LuaCSFunction(UnionAdMgrWrap.set_FullScreenVideoID));
		L.RegVar("RewardAdID", new LuaCSFunction(UnionAdMgrWrap.get_RewardAdID), new LuaCSFunction(UnionAdMgrWrap.set_RewardAdID));
		L.RegVar("unionFullScreenHandler", new LuaCSFunction(UnionAdMgrWrap.get_unionFullScreenHandler), new LuaCSFunction(UnionAdMgrWrap.set_unionFullScreenHandler));
		L.RegVar("unionRewardAdHandler", new LuaCSFunction(UnionAdMgrWrap.get_unionRewardAdHandler), new LuaCSFunction(UnionAdMgrWrap.set_unionRewardAdHandler));
		// These factory names let Lua build typed handler delegates, which can then be added to or
		// removed from the matching events.
		L.RegFunction("UnionRewardAdHandler", new LuaCSFunction(UnionAdMgrWrap.UnionAdMgr_UnionRewardAdHandler));
		L.RegFunction("UnionFullScreenHandler", new LuaCSFunction(UnionAdMgrWrap.UnionAdMgr_UnionFullScreenHandler));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateUnionAdMgr(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			// Only a call with no arguments constructs an object; for example UnionAdMgr.New()
			// pushes one new instance and returns 1, while UnionAdMgr.New(5) raises a Lua error.
			if (count == 0)
			{
				UnionAdMgr o = new UnionAdMgr();
				ToLua.PushObject(L, o);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: UnionAdMgr.New");
			}
		}
		catch (Exception e)
		{
			// Catching here turns any C# exception into a Lua error instead of letting it escape
			// into native Lua code.
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int RewardADReady(IntPtr L)
	{
		try
		{
			// The single expected argument is the instance itself, so Lua calls this with colon
			// syntax (mgr:RewardADReady()) and the instance lands in stack slot 1.
			ToLua.CheckArgsCount(L, 1);
			UnionAdMgr unionAdMgr = (UnionAdMgr)ToLua.CheckObject<UnionAdMgr>(L, 1);
			bool b = unionAdMgr.RewardADReady();
			LuaDLL.lua_pushboolean(L, b);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int FullScreeVideoReady(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UnionAdMgr unionAdMgr = (UnionAdMgr)ToLua.CheckObject<UnionAdMgr>(L, 1);
			bool b = unionAdMgr.FullScreeVideoReady();
			LuaDLL.lua_pushboolean(L, b);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int FullScreenVideoAdLoaded(IntPtr L)
	{
		try
		{
			// Three slots are required: the instance, a number, and a string.
			ToLua.CheckArgsCount(L, 3);
			UnionAdMgr unionAdMgr = (UnionAdMgr)ToLua.CheckObject<UnionAdMgr>(L, 1);
			// luaL_checknumber returns a double, so the cast truncates toward zero; a Lua value of
			// 2.7 reaches FullScreenVideoAdLoaded as 2.
			int adType = (int)LuaDLL.luaL_checknumber(L, 2);
			string adID = ToLua.CheckString(L, 3);
			unionAdMgr.FullScreenVideoAdLoaded(adType, adID);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UnionRewardAdHandlerLoaded(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			UnionAdMgr unionAdMgr = (UnionAdMgr)ToLua.CheckObject<UnionAdMgr>(L, 1);
			// Same layout as FullScreenVideoAdLoaded: instance, numeric ad type truncated to int,
			// and string ad ID.
			int adType = (int)LuaDLL.luaL_checknumber(L, 2);
			string adID = ToLua.CheckString(L, 3);
			unionAdMgr.UnionRewardAdHandlerLoaded(adType, adID);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Instance(IntPtr L)
	{
		try
		{
			// Instance is static, so no arguments are allowed and Lua calls it with a dot,
			// UnionAdMgr.Instance(); the returned object is pushed as one value.
			ToLua.CheckArgsCount(L, 0);
			UnionAdMgr o = UnionAdMgr.Instance();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UpdateCheck(IntPtr L)
	{
		try
		{
			// UpdateCheck is static as well, takes no arguments, and pushes nothing.
			ToLua.CheckArgsCount(L, 0);
			UnionAdMgr.UpdateCheck();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LoadFullScreenVideoAd(IntPtr L)
	{
		try
		{
			// The Load/Show/Dispose bindings all take only the instance, return 0 values, and
			// leave any outcome to UnionAdMgr itself.
			ToLua.CheckArgsCount(L, 1);
			UnionAdMgr unionAdMgr = (UnionAdMgr)ToLua.CheckObject<UnionAdMgr>(L, 1);
			unionAdMgr.LoadFullScreenVideoAd();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ShowFullScreenVideoAd(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UnionAdMgr unionAdMgr = (UnionAdMgr)ToLua.CheckObject<UnionAdMgr>(L, 1);
			unionAdMgr.ShowFullScreenVideoAd();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LoadRewardAd(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UnionAdMgr unionAdMgr = (UnionAdMgr)ToLua.CheckObject<UnionAdMgr>(L, 1);
			unionAdMgr.LoadRewardAd();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ShowRewardAd(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UnionAdMgr unionAdMgr = (UnionAdMgr)ToLua.CheckObject<UnionAdMgr>(L, 1);
			unionAdMgr.ShowRewardAd();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DisposeRewardAds(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UnionAdMgr unionAdMgr = (UnionAdMgr)ToLua.CheckObject<UnionAdMgr>(L, 1);
			unionAdMgr.DisposeRewardAds();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DisposeFullScreenVideoAd(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UnionAdMgr unionAdMgr = (UnionAdMgr)ToLua.CheckObject<UnionAdMgr>(L, 1);
			unionAdMgr.DisposeFullScreenVideoAd();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PrintLog(IntPtr L)
	{
		try
		{
			// Two slots: the instance and the text; CheckString raises an error if slot 2 is not a
			// string.
			ToLua.CheckArgsCount(L, 2);
			UnionAdMgr unionAdMgr = (UnionAdMgr)ToLua.CheckObject<UnionAdMgr>(L, 1);
			string str = ToLua.CheckString(L, 2);
			unionAdMgr.PrintLog(str);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_unionQueue(IntPtr L)
	{
		try
		{
			// No arguments are checked, because the static queue is read directly from UnionAdMgr
			// rather than from an instance.
			ToLua.PushObject(L, UnionAdMgr.unionQueue);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_FullScreenVideoID(IntPtr L)
	{
		object obj = null;
		try
		{
			// ToObject is used rather than CheckObject, so a nil slot 1 yields null and the
			// property read throws; the catch passes obj and a nil-index message to
			// toluaL_exception for that case.
			obj = ToLua.ToObject(L, 1);
			UnionAdMgr unionAdMgr = (UnionAdMgr)obj;
			string fullScreenVideoID = unionAdMgr.FullScreenVideoID;
			LuaDLL.lua_pushstring(L, fullScreenVideoID);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index FullScreenVideoID on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_RewardAdID(IntPtr L)
	{
		object obj = null;
		try
		{
			// Follows the same pattern as get_FullScreenVideoID, applied to RewardAdID.
			obj = ToLua.ToObject(L, 1);
			UnionAdMgr unionAdMgr = (UnionAdMgr)obj;
			string rewardAdID = unionAdMgr.RewardAdID;
			LuaDLL.lua_pushstring(L, rewardAdID);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index RewardAdID on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_unionFullScreenHandler(IntPtr L)
	{
		// The event getter reads no instance and has no try block; it only pushes a fresh
		// EventObject tagged with the handler type, and the setter later reads its op and func.
		ToLua.Push(L, new EventObject(typeof(UnionAdMgr.UnionFullScreenHandler)));
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_unionRewardAdHandler(IntPtr L)
	{
		ToLua.Push(L, new EventObject(typeof(UnionAdMgr.UnionRewardAdHandler)));
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_unionQueue(IntPtr L)
	{
		try
		{
			// Slot 1 is ignored because the field is static; CheckObject rejects any value in slot
			// 2 that is not a Queue<Action>.
			Queue<Action> unionQueue = (Queue<Action>)ToLua.CheckObject<Queue<Action>>(L, 2);
			UnionAdMgr.unionQueue = unionQueue;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_FullScreenVideoID(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UnionAdMgr unionAdMgr = (UnionAdMgr)obj;
			// CheckString throws for a non-string value, and the catch reports it through
			// toluaL_exception, passing the instance read from slot 1.
			string fullScreenVideoID = ToLua.CheckString(L, 2);
			unionAdMgr.FullScreenVideoID = fullScreenVideoID;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index FullScreenVideoID on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_RewardAdID(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UnionAdMgr unionAdMgr = (UnionAdMgr)obj;
			// Mirrors set_FullScreenVideoID: the instance comes from slot 1 and the new ID string
			// from slot 2.
			string rewardAdID = ToLua.CheckString(L, 2);
			unionAdMgr.RewardAdID = rewardAdID;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index RewardAdID on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_unionFullScreenHandler(IntPtr L)
	{
		try
		{
			UnionAdMgr unionAdMgr = (UnionAdMgr)ToLua.CheckObject(L, 1, typeof(UnionAdMgr));
			EventObject eventObject;
			// A plain assignment such as setting the field to a Lua function puts non-userdata in
			// slot 2 and is rejected, because only an EventObject carries an add or remove
			// request.
			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eventObject = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'UnionAdMgr.unionFullScreenHandler' can only appear on the left hand side of += or -= when used outside of the type 'UnionAdMgr'");
			}
			// Add subscribes the carried delegate and Sub unsubscribes it; any other op falls
			// through and changes nothing.
			if (eventObject.op == EventOp.Add)
			{
				// If func is not a UnionFullScreenHandler, the cast throws InvalidCastException,
				// which the catch block reports as a Lua error.
				UnionAdMgr.UnionFullScreenHandler tmp = (UnionAdMgr.UnionFullScreenHandler)eventObject.func;
				unionAdMgr.unionFullScreenHandler += tmp;
			}
			else if (eventObject.op == EventOp.Sub)
			{
				UnionAdMgr.UnionFullScreenHandler tmp = (UnionAdMgr.UnionFullScreenHandler)eventObject.func;
				unionAdMgr.unionFullScreenHandler -= tmp;
			}
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_unionRewardAdHandler(IntPtr L)
	{
		try
		{
			UnionAdMgr unionAdMgr = (UnionAdMgr)ToLua.CheckObject(L, 1, typeof(UnionAdMgr));
			EventObject eventObject;
			// Same rule as the full-screen setter: slot 2 must be an EventObject, and its op
			// decides whether the handler is added or removed.
			if (LuaDLL.lua_isuserdata(L, 2) != 0)
			{
				eventObject = (EventObject)ToLua.ToObject(L, 2);
			}
			else
			{
				return LuaDLL.luaL_throw(L, "The event 'UnionAdMgr.unionRewardAdHandler' can only appear on the left hand side of += or -= when used outside of the type 'UnionAdMgr'");
			}
			if (eventObject.op == EventOp.Add)
			{
				UnionAdMgr.UnionRewardAdHandler tmp = (UnionAdMgr.UnionRewardAdHandler)eventObject.func;
				unionAdMgr.unionRewardAdHandler += tmp;
			}
			else if (eventObject.op == EventOp.Sub)
			{
				UnionAdMgr.UnionRewardAdHandler tmp = (UnionAdMgr.UnionRewardAdHandler)eventObject.func;
				unionAdMgr.unionRewardAdHandler -= tmp;
			}
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UnionAdMgr_UnionRewardAdHandler(IntPtr L)
	{
		try
		{
			// With one argument the delegate calls the Lua function alone; with more, slot 2 must
			// be a table that is bound as self, so UnionAdMgr.UnionRewardAdHandler(obj.OnReward,
			// obj) makes a method-style handler.
			int count = LuaDLL.lua_gettop(L);
			LuaFunction func = ToLua.CheckLuaFunction(L, 1);
			if (count == 1)
			{
				Delegate obj = DelegateTraits<UnionAdMgr.UnionRewardAdHandler>.Create(func);
				ToLua.Push(L, obj);
			}
			else
			{
				LuaTable self = ToLua.CheckLuaTable(L, 2);
				Delegate obj = DelegateTraits<UnionAdMgr.UnionRewardAdHandler>.Create(func, self);
				ToLua.Push(L, obj);
			}
			// Both branches push exactly one delegate, so the function always returns 1 on
			// success.
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UnionAdMgr_UnionFullScreenHandler(IntPtr L)
	{
		try
		{
			// Same construction as UnionAdMgr_UnionRewardAdHandler, but it produces a
			// UnionFullScreenHandler, the type that set_unionFullScreenHandler casts to.
			int count = LuaDLL.lua_gettop(L);
			LuaFunction func = ToLua.CheckLuaFunction(L, 1);
			if (count == 1)
			{
				Delegate obj = DelegateTraits<UnionAdMgr.UnionFullScreenHandler>.Create(func);
				ToLua.Push(L, obj);
			}
			else
			{
				LuaTable self = ToLua.CheckLuaTable(L, 2);
				Delegate obj = DelegateTraits<UnionAdMgr.UnionFullScreenHandler>.Create(func, self);
				ToLua.Push(L, obj);
			}
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}
}
