/// <summary>
/// Exposes the Lua-side SoundManager API through ToLua: Register opens a class table for
/// SoundManager with Manager as its base, binds each Lua-visible name to one static callback, then
/// closes the table. The callbacks share one pattern. Each checks how many values Lua passed, reads
/// the receiver at stack index 1 and the remaining arguments in order, calls the matching
/// SoundManager method, pushes any result, and returns how many values it pushed. Play3D differs by
/// choosing between two forms from the argument count. Every callback catches managed exceptions
/// and hands them back to Lua as errors.
/// </summary>
public class LuaFramework_SoundManagerWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// Registers the class with Manager named as its base type; every RegFunction call below
		// must run between this and EndClass to be placed in this class's table.
		L.BeginClass(typeof(LuaFramework.SoundManager), typeof(Manager), null);
		L.RegFunction("ProLoadingSoundAssetBound", new LuaInterface.LuaCSFunction(LuaFramework_SoundManagerWrap.ProLoadingSoundAssetBound));
		L.RegFunction("CanPlayBackSound", new LuaInterface.LuaCSFunction(LuaFramework_SoundManagerWrap.CanPlayBackSound));
		L.RegFunction("PlayBacksound", new LuaInterface.LuaCSFunction(LuaFramework_SoundManagerWrap.PlayBacksound));
		L.RegFunction("CanPlaySoundEffect", new LuaInterface.LuaCSFunction(LuaFramework_SoundManagerWrap.CanPlaySoundEffect));
		L.RegFunction("Play", new LuaInterface.LuaCSFunction(LuaFramework_SoundManagerWrap.Play));
		L.RegFunction("PlayVoice", new LuaInterface.LuaCSFunction(LuaFramework_SoundManagerWrap.PlayVoice));
		L.RegFunction("StopEffect", new LuaInterface.LuaCSFunction(LuaFramework_SoundManagerWrap.StopEffect));
		L.RegFunction("StopVoice", new LuaInterface.LuaCSFunction(LuaFramework_SoundManagerWrap.StopVoice));
		L.RegFunction("StopBackGround", new LuaInterface.LuaCSFunction(LuaFramework_SoundManagerWrap.StopBackGround));
		L.RegFunction("PlayClip", new LuaInterface.LuaCSFunction(LuaFramework_SoundManagerWrap.PlayClip));
		L.RegFunction("PlayVoiceClip", new LuaInterface.LuaCSFunction(LuaFramework_SoundManagerWrap.PlayVoiceClip));
		L.RegFunction("Play3D", new LuaInterface.LuaCSFunction(LuaFramework_SoundManagerWrap.Play3D));
		L.RegFunction("Stop3D", new LuaInterface.LuaCSFunction(LuaFramework_SoundManagerWrap.Stop3D));
		// Binding __eq lets a == b in Lua between two wrapped objects use Unity's equality in
		// op_Equality rather than plain userdata identity.
		L.RegFunction("__eq", new LuaInterface.LuaCSFunction(LuaFramework_SoundManagerWrap.op_Equality));
		// __tostring uses ToLua's shared op_ToString, so print or tostring on the object goes
		// through that one helper.
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		L.EndClass();
	}

	/// <summary>
	/// Marks the method as a native Lua callback; on ahead-of-time platforms such as IL2CPP, static
	/// methods handed to native code need this attribute.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int ProLoadingSoundAssetBound(System.IntPtr L)
	{
		try
		{
			// Raises a Lua error unless exactly three values are on the stack: the receiver, the
			// name and the clip. A Lua call written with a dot instead of a colon omits the
			// receiver and fails here.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			// Index 1 holds the receiver because Lua's colon syntax passes it first; CheckObject
			// raises a Lua error if that value is not a SoundManager.
			LuaFramework.SoundManager soundManager = (LuaFramework.SoundManager)LuaInterface.ToLua.CheckObject<LuaFramework.SoundManager>(L, 1);
			string name = LuaInterface.ToLua.CheckString(L, 2);
			UnityEngine.AudioClip clip = (UnityEngine.AudioClip)LuaInterface.ToLua.CheckObject(L, 3, typeof(UnityEngine.AudioClip));
			soundManager.ProLoadingSoundAssetBound(name, clip);
			// Returning 0 tells Lua that no results were pushed, so the call yields nothing in
			// Lua.
			return 0;
		}
		catch (System.Exception e)
		{
			// Exceptions from the argument checks or from SoundManager itself become a Lua error
			// here, so they reach the Lua caller rather than unwinding through native Lua frames.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int CanPlayBackSound(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			LuaFramework.SoundManager soundManager = (LuaFramework.SoundManager)LuaInterface.ToLua.CheckObject<LuaFramework.SoundManager>(L, 1);
			bool b = soundManager.CanPlayBackSound();
			// The C# bool becomes a Lua boolean on top of the stack, and the return of 1 makes it
			// the single value the Lua call returns.
			LuaInterface.LuaDLL.lua_pushboolean(L, b);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int PlayBacksound(System.IntPtr L)
	{
		try
		{
			// Four values are expected: the receiver, name, flag and clip, in the same order as
			// the C# parameters.
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			LuaFramework.SoundManager soundManager = (LuaFramework.SoundManager)LuaInterface.ToLua.CheckObject<LuaFramework.SoundManager>(L, 1);
			string name = LuaInterface.ToLua.CheckString(L, 2);
			bool playerPrefs = LuaInterface.LuaDLL.luaL_checkboolean(L, 3);
			UnityEngine.AudioClip background = (UnityEngine.AudioClip)LuaInterface.ToLua.CheckObject(L, 4, typeof(UnityEngine.AudioClip));
			soundManager.PlayBacksound(name, playerPrefs, background);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int CanPlaySoundEffect(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			LuaFramework.SoundManager soundManager = (LuaFramework.SoundManager)LuaInterface.ToLua.CheckObject<LuaFramework.SoundManager>(L, 1);
			bool b = soundManager.CanPlaySoundEffect();
			// Same result path as CanPlayBackSound: one boolean is pushed and 1 is returned.
			LuaInterface.LuaDLL.lua_pushboolean(L, b);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int Play(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			LuaFramework.SoundManager soundManager = (LuaFramework.SoundManager)LuaInterface.ToLua.CheckObject<LuaFramework.SoundManager>(L, 1);
			// The clip is read from index 2, directly after the receiver.
			UnityEngine.AudioClip audioClip = (UnityEngine.AudioClip)LuaInterface.ToLua.CheckObject(L, 2, typeof(UnityEngine.AudioClip));
			soundManager.Play(audioClip);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int PlayVoice(System.IntPtr L)
	{
		try
		{
			// The receiver plus one clip; any other count is rejected before SoundManager is
			// touched.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			LuaFramework.SoundManager soundManager = (LuaFramework.SoundManager)LuaInterface.ToLua.CheckObject<LuaFramework.SoundManager>(L, 1);
			UnityEngine.AudioClip clip = (UnityEngine.AudioClip)LuaInterface.ToLua.CheckObject(L, 2, typeof(UnityEngine.AudioClip));
			soundManager.PlayVoice(clip);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int StopEffect(System.IntPtr L)
	{
		try
		{
			// Takes only the receiver, so a Lua call passes no arguments after the colon.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			LuaFramework.SoundManager soundManager = (LuaFramework.SoundManager)LuaInterface.ToLua.CheckObject<LuaFramework.SoundManager>(L, 1);
			soundManager.StopEffect();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int StopVoice(System.IntPtr L)
	{
		try
		{
			// Only the receiver is accepted; extra Lua arguments cause an error instead of being
			// ignored.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			LuaFramework.SoundManager soundManager = (LuaFramework.SoundManager)LuaInterface.ToLua.CheckObject<LuaFramework.SoundManager>(L, 1);
			soundManager.StopVoice();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int StopBackGround(System.IntPtr L)
	{
		try
		{
			// Same receiver-only shape as StopEffect and StopVoice.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			LuaFramework.SoundManager soundManager = (LuaFramework.SoundManager)LuaInterface.ToLua.CheckObject<LuaFramework.SoundManager>(L, 1);
			soundManager.StopBackGround();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int PlayClip(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			LuaFramework.SoundManager soundManager = (LuaFramework.SoundManager)LuaInterface.ToLua.CheckObject<LuaFramework.SoundManager>(L, 1);
			// The clip is read from the stack the same way as in Play, then passed to PlayClip.
			UnityEngine.AudioClip audioClip = (UnityEngine.AudioClip)LuaInterface.ToLua.CheckObject(L, 2, typeof(UnityEngine.AudioClip));
			soundManager.PlayClip(audioClip);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int PlayVoiceClip(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			LuaFramework.SoundManager soundManager = (LuaFramework.SoundManager)LuaInterface.ToLua.CheckObject<LuaFramework.SoundManager>(L, 1);
			// The clip sits at index 2 and goes to PlayVoiceClip.
			UnityEngine.AudioClip clip = (UnityEngine.AudioClip)LuaInterface.ToLua.CheckObject(L, 2, typeof(UnityEngine.AudioClip));
			soundManager.PlayVoiceClip(clip);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int Play3D(System.IntPtr L)
	{
		try
		{
			// lua_gettop counts every value on the stack, including the receiver. A count of 4
			// therefore means clip, GameObject and loop flag, and 5 adds a start time.
			int count = LuaInterface.LuaDLL.lua_gettop(L);
		    if (count == 4)
			{
			    LuaFramework.SoundManager soundManager = (LuaFramework.SoundManager)LuaInterface.ToLua.CheckObject<LuaFramework.SoundManager>(L, 1);
				UnityEngine.AudioClip clip = (UnityEngine.AudioClip)LuaInterface.ToLua.CheckObject(L, 2, typeof(UnityEngine.AudioClip));
				UnityEngine.GameObject go = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 3, typeof(UnityEngine.GameObject));
				bool loop = LuaInterface.LuaDLL.luaL_checkboolean(L, 4);
				// In the four-argument form the start time defaults to 0f, so obj:Play3D(clip, go,
				// true) plays looping from the beginning.
				soundManager.Play3D(clip, go, loop, 0f);
				return 0;
			}
			if (count == 5)
			{
			    LuaFramework.SoundManager soundManager = (LuaFramework.SoundManager)LuaInterface.ToLua.CheckObject<LuaFramework.SoundManager>(L, 1);
				UnityEngine.AudioClip clip = (UnityEngine.AudioClip)LuaInterface.ToLua.CheckObject(L, 2, typeof(UnityEngine.AudioClip));
				UnityEngine.GameObject go = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 3, typeof(UnityEngine.GameObject));
				bool loop = LuaInterface.LuaDLL.luaL_checkboolean(L, 4);
				// Lua numbers arrive as double and are narrowed to float, so obj:Play3D(clip, go,
				// false, 1.5) passes 1.5f.
				float startTime = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 5);
				soundManager.Play3D(clip, go, loop, startTime);
				return 0;
			}
			// luaL_throw raises a Lua error rather than returning normally, so the value returned
			// here only satisfies the compiler.
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: LuaFramework.SoundManager.Play3D");
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int Stop3D(System.IntPtr L)
	{
		try
		{
			// Expects the receiver and one GameObject; the GameObject is read from index 2.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			LuaFramework.SoundManager soundManager = (LuaFramework.SoundManager)LuaInterface.ToLua.CheckObject<LuaFramework.SoundManager>(L, 1);
			UnityEngine.GameObject go = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			soundManager.Stop3D(go);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int op_Equality(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// ToObject does not check the type, so a value that is not a Unity object makes this
			// cast throw InvalidCastException, which the catch below turns into a Lua error.
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// This uses UnityEngine.Object's overloaded ==, under which a destroyed object
			// compares equal to null, unlike a plain reference comparison.
			bool b = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, b);
			// One boolean result is returned to Lua's __eq.
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
}
