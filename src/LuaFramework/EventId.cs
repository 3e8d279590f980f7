namespace LuaFramework
{
    /// <summary>
    /// First argument of ResourceManager.LoadResourceAsyncCallBack, telling Lua which resource event
    /// fired. The numbers are the LoadType codes Lua already uses.
    /// </summary>
    public enum EventId
    {
        LOADRESOUCE_CALLBACK = LoadType.LoadResourceAsync,
        LOADSCENE_CALLBACK = LoadType.LoadResourceSceneAsync,
        EVENT_MEM_CLEAN = LoadType.MemClean,
        EVENT_MEM_FORCE_CLEAN = LoadType.ForceMemClean,
        EVENT_ASYNC_FORCE_END = LoadType.ForceAsyncEnd
    }
}
