using System.Security.Cryptography;
using UnityEngine;

class UpdateMain : MonoBehaviour {

    protected UpdateManagrHelper updateManagerHelper;

    void Start() {
        LuaFramework.LuaHelper.GetResManager().ForceMemClean();
        LuaFramework.LuaHelper.GetResManager().MemClean();
        LuaFramework.LuaHelper.GetResManager().ForceAsyncEnd();
        LuaFramework.LuaHelper.GetResManager().MemCleanUp();

        CheckExtractResource(); //释放资源    
    }
    //释放资源
    public void CheckExtractResource()
    {
    }

    void Update()
    {
        if (null != updateManagerHelper) {
            updateManagerHelper.Update();
        }
    }

    void OnInitialize()
    {
        // Cleared first so Update stops ticking the helper.
        updateManagerHelper = null;
        // Tells the Lua side that start-up is done.
        LuaFramework.Util.CallMethod("Game", "OnInitOK");   //初始化完成
    }
}
