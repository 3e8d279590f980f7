/*
 * Shared log tag and tunable limits for the resource manager's loading pace.
 */
namespace com.ixrinia.plugin.res
{
    internal class ResDefine
    {
        public const string LOG_TAG = "ResMgr";

        public static int ForceDefaultLoadCount = 20;//强制缺省加载的资源个数
        public static int FrameSceneLoadCount = 1;//每帧加载Scene的数量
        public static int FrameScenePvwLoadCount = 1;//每帧加载ScenePreview的数量

    }
}
