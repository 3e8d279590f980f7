/*
 * Plain timer record: a tick count, stop and delete flags, a target object and a class name;
 * delete starts false.
 */
using System;
using LuaInterface;
using UnityEngine;

namespace LuaFramework
{
	public class TimerInfo
	{
		public long tick;
		public bool stop;
		public bool delete;
		public UnityEngine.Object target;
		public string className;

		public TimerInfo(string className, UnityEngine.Object target)
		{
			this.className = className;
			this.target = target;
            this.delete = false;
		}
	}

}
