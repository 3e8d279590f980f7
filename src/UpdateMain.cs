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
        // The engine ticks the helper; updateManagerHelper stays null so Update does not tick it twice.
        gameObject.AddComponent<UpdateManagrHelper>().onUpdateExit = OnInitialize;
    }

    void Update()
    {
        if (null != updateManagerHelper) {
            updateManagerHelper.Update();
        }
    }

    void OnInitialize()
    {
        // Destroyed so the engine stops ticking the helper (its next tick would reset the loading bar to 0%).
        Destroy(GetComponent<UpdateManagrHelper>());
        updateManagerHelper = null;
        // Tells the Lua side that start-up is done.
        LuaFramework.Util.CallMethod("Game", "OnInitOK");   //初始化完成
    }
}
