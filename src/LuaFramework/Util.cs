using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace LuaFramework
{
    public static class Util
    {
        /// <summary>
        /// Set by the launch step: "Initialzie" on first install, "UpdateNow" when resVer changed, else "Common".
        /// </summary>
        public static string appVersionState;

        /// <summary>
        /// Calls the Lua function module.func through the scene's Lua state.
        /// </summary>
        public static object[] CallMethod(string module, string func, params object[] args)
        {
            return UnityEngine.Object.FindObjectOfType<LuaManager>().CallMethod(module, func, args);
        }

        /// <summary>
        /// A direct child by name, or with deep the first active descendant of that name (depth first).
        /// </summary>
        public static Transform Child(Transform root, string name, bool deep)
        {
            if (deep)
            {
                foreach (Transform t in root.GetComponentsInChildren<Transform>())
                {
                    if (t != root && t.name == name)
                    {
                        return t;
                    }
                }
            }
            return root.Find(name);
        }

        /// <summary>
        /// Root of the packaged content, ending in '/': inside the APK on Android (read through WWW),
        /// elsewhere the streaming assets folder.
        /// </summary>
        public static string AppContentPath()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return "jar:file://" + Application.dataPath + "!/assets/";
            }
            return Application.streamingAssetsPath + "/";
        }

        /// <summary>
        /// Loads the BuildConfig text asset through the resource manager and hands its JSON on as a dictionary.
        /// </summary>
        public static void LoadBuildConfig(string path, Action<Dictionary<string, object>> callback)
        {
            LuaHelper.GetResManager().LoadAsset(path, (objs) =>
            {
                callback(JsonMapper.ToObject<Dictionary<string, object>>(((TextAsset)objs[0]).text));
            }, typeof(TextAsset));
        }

        public static T GetValueInBuildConfig<T>(Dictionary<string, object> config, string key)
        {
            return (T)config[key];
        }
    }
}
