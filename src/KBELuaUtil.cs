/// <summary>
/// KBEngine-to-Lua glue; only its delegate type is named (DelegateFactory).
/// </summary>
public class KBELuaUtil
{
	public delegate void CallLuaFunction(string funcName, params object[] args);
}
