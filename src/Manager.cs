using UnityEngine;

/// <summary>
/// Base of the managers on the game's manager object (the LuaFramework managers, SoundManager,
/// XunFeiTestManeger), giving them the resource manager.
/// </summary>
public class Manager : MonoBehaviour
{
    protected LuaFramework.ResourceManager ResManager
    {
        get { return LuaFramework.LuaHelper.GetResManager(); }
    }
}
