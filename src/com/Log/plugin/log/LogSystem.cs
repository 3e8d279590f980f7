using UnityEngine;

namespace com.Log.plugin.log
{
    /// <summary>
    /// Formats with string.Format and writes through Debug.LogError; ErrorT puts the tag in brackets first.
    /// </summary>
    public static class LogSystem
    {
        public static void Error(string format, params object[] args)
        {
            Debug.LogError(string.Format(format, args));
        }

        public static void ErrorT(string tag, string format, params object[] args)
        {
            Debug.LogError("[" + tag + "] " + string.Format(format, args));
        }
    }
}
