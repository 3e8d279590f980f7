/*
 * Static properties that read and write cleanup settings kept on CleanupTask. This class stores
 * nothing itself, so setting a property here changes CleanupTask directly, and reading it returns
 * CleanupTask's current value. The static constructor writes the defaults through the same setters
 * the first time any member here is accessed.
 */
using com.ixrinia.plugin.res.loader.bundle;

namespace ixrinia.ResouceManager
{
    public static class ResouceManagerConfig
    {
        /// <summary>
        /// Because this runs on first access, values set directly on CleanupTask before then are
        /// overwritten with these defaults.
        /// </summary>
        static ResouceManagerConfig()
        {
            MemCleanSize = 240;
            MaxMono = 1024f;
            MemoryTimeInterval = 5;
            MonoCleanSize = 100;
            // The key is a plain string handed to CleanupTask; the summary below warns against
            // changing it.
            GCMonoKey = "GCMono";
            GCMono = true;
            DropFrameTime = 600f;
            DropFrame = 20;
        }

        /// <summary>
        /// 内存清理阈值, 小于100启用
        /// </summary>
        public static int MemCleanSize
        {
            // The value is forwarded without any range check.
            set { CleanupTask.MemCleanSize = value; }

            get { return CleanupTask.MemCleanSize; }
        }

        /// <summary>
        /// 最大unity内存如果该内存超过就会清理
        /// </summary>
        public static float MaxMono
        {
            // Like every property here, the getter returns CleanupTask's value, not a cached copy.
            set { CleanupTask.MaxMono = value; }

            get { return CleanupTask.MaxMono; }
        }

        /// <summary>
        /// 内存检测线程间隔
        /// </summary>
        public static int MemoryTimeInterval
        {
            set { CleanupTask.MemoryTimeInterval = value; }

            get { return CleanupTask.MemoryTimeInterval; }
        }

        /// <summary>
        /// 丢帧时候AB包清理的阈值
        /// </summary>
        public static int MonoCleanSize
        {
            set { CleanupTask.MonoCleanSize = value; }

            get { return CleanupTask.MonoCleanSize; }
        }

        /// <summary>
        /// GC数值, 尽量不要改, 会影响和之前的ABPath冲突
        /// </summary>
        public static string GCMonoKey
        {
            set { CleanupTask.GCMonoKey = value; }

            get { return CleanupTask.GCMonoKey; }
        }

        /// <summary>
        /// 是否开启清理GC
        /// </summary>
        public static bool GCMono
        {
            set { CleanupTask.GCMono = value; }

            get { return CleanupTask.GCMono; }
        }

        /// <summary>
        /// 掉帧阈值
        /// </summary>
        public static float DropFrameTime
        {
            // DropFrameTime is a float while DropFrame is an int, and each is forwarded unchanged.
            set { CleanupTask.DropFrameTime = value; }

            get { return CleanupTask.DropFrameTime; }
        }

        /// <summary>
        /// 掉帧最大帧数
        /// </summary>
        public static int DropFrame
        {
            set { CleanupTask.DropFrame = value; }

            get { return CleanupTask.DropFrame; }
        }
    }
}
