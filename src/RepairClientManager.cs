/*
 * Deletes the lua folder under persistentDataPath/LuaScripts, if present, then restarts the game
 * through DevicesInfoUtil.
 */
using UnityEngine;
using LuaInterface;
using System.IO;

public class RepairClientManager : MonoBehaviour
{
	public void RepariClient()
	{
		var dir = GetLuaDir();
		if(Directory.Exists(dir))
		{
			Directory.Delete(dir, true);
		}
		DevicesInfoUtil.GameReStart();
	}

	public string GetLuaDir()
	{
		return Path.GetFullPath(Application.persistentDataPath + "/LuaScripts/lua");
	}
}
