// Stand-in for UnityEngine's attributes, UnityEngine.iOS enums and the UnityEngine.SocialPlatforms namespace (the engine is not rebuilt here).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }
}

namespace UnityEngine.iOS
{
    public enum DeviceGeneration { Unknown = 0 }

    [Flags]
    public enum SystemGestureDeferMode { }
}

namespace UnityEngine.SocialPlatforms
{
    // Placeholder: the game only names this namespace in a using directive.
    public interface ISocialPlatform { }
}
