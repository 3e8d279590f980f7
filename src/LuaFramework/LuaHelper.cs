using UnityEngine;

namespace LuaFramework
{
    public static class LuaHelper
    {
        /// <summary>
        /// The scene's ResourceManager, added on a new GameObject if the scene has none.
        /// </summary>
        public static ResourceManager GetResManager()
        {
            ResourceManager resMgr = Object.FindObjectOfType<ResourceManager>();
            if (resMgr == null)
            {
                resMgr = new GameObject("ResourceManager").AddComponent<ResourceManager>();
            }
            return resMgr;
        }
    }
}
