using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// Hands a panel's Awake (with its GameObject), Start and OnDestroy on to the Lua table named
    /// after the GameObject.
    /// </summary>
    public class LuaBehaviour : MonoBehaviour
    {
        void Awake()
        {
            Util.CallMethod(name, "Awake", gameObject);
        }

        void Start()
        {
            Util.CallMethod(name, "Start");
        }

        void OnDestroy()
        {
            Util.CallMethod(name, "OnDestroy");
        }
    }
}
