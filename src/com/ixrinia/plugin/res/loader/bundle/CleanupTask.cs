using System;

namespace com.ixrinia.plugin.res.loader.bundle {
    // Memory and frame-drop watchdog ticked by the resource manager; ResouceManagerConfig writes its limits.
    public static class CleanupTask {
        public static int MemCleanSize;         // a memory check cleans when the free system memory is under this many MB
        public static float MaxMono;            // a memory check cleans when the managed heap is over this many MB
        public static int MemoryTimeInterval;   // seconds between memory checks
        public static int MonoCleanSize;        // dropped frames clean only when the managed heap is over this many MB
        public static string GCMonoKey;         // kept for the config; not read here
        public static bool GCMono;              // collect garbage before cleaning
        public static float DropFrameTime;      // a frame longer than this many ms is dropped
        public static int DropFrame;            // dropped frames since the last clean that start one

        private static long s_SinceCheck;
        private static int s_Dropped;

        public static void Tick(uint elapsedMs) {
            float mono = GC.GetTotalMemory(false) / 1048576f;
            if (elapsedMs > DropFrameTime) {
                s_Dropped++;
            }
            bool clean = s_Dropped >= DropFrame && mono > MonoCleanSize;
            s_SinceCheck += elapsedMs;
            if (s_SinceCheck >= MemoryTimeInterval * 1000L) {
                s_SinceCheck = 0;
                GCMemoryInfo info = GC.GetGCMemoryInfo();
                clean |= mono > MaxMono || (info.TotalAvailableMemoryBytes - info.MemoryLoadBytes) / 1048576 < MemCleanSize;
            }
            if (clean) {
                s_Dropped = 0;
                if (GCMono) {
                    GC.Collect();
                }
                BundlePool.ClearUnuseAsset();
            }
        }
    }
}
