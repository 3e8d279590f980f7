/*
 * Integer codes for kinds of resource-load requests (single, array or scene, each sync or async),
 * plus memory-cleanup and forced async-end codes numbered from 100.
 */
namespace LuaFramework
{
    class LoadType
    {
        public const int LoadResource = 1;

        public const int LoadResourceAsync = 2;
        
        public const int LoadResourceArray = 3;
        
        public const int LoadResourceArrayAsync = 4;
        
        public const int LoadResourceScene = 5;
        
        /// <summary>
        /// 加载非同步场景
        /// </summary>
        public const int LoadResourceSceneAsync = 6;
        
        public const int MemClean = 100;
        
        public const int ForceMemClean = 101;

        public const int ForceAsyncEnd = 102;
    }
}
