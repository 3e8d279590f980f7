/*
 * Two data holders: ThreadEvent pairs a key with a parameter list, and NotiData pairs an event
 * name with one parameter.
 */
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public class ThreadEvent
{
	public string Key;
	public List<object> evParams = new List<object>();
}

public class NotiData
{
	public string evName;
	public object evParam;
	public NotiData(string name, object param)
	{
		evName = name;
		evParam = param;
	}
}
