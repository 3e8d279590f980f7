/*
 * Resource load settings: an asset path and a Unity load type, with the bundle variant adding
 * bundle names.
 */
using System;

namespace com.ixrinia.plugin.res
{
    public abstract class IResConfig
    {
        public static Type DefaultLoadType = typeof(UnityEngine.Object);

        public string AssetPath { get; set; }

        /// <summary>
        /// Read from DefaultLoadType at construction, so changing the static affects only configs
        /// created afterwards.
        /// </summary>
        public Type LoadType = DefaultLoadType;

    }

    public class EditorResConfig : IResConfig
    {
    }
    public class BundleResConfig: IResConfig
    {

        public string[] BundleNameArray { get; set; }

    }
}
