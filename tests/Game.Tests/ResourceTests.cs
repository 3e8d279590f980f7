/*
 * Exercises the resource plugin end to end: assets, scenes, Lua callbacks, panels, memory cleanup,
 * the debugger GUI and bundle lookup, all against bundle files the constructor writes into a temp
 * folder. Every test starts with Engine.Reset and BundlePool.Release, so no scene objects or
 * cached bundle data carry over. The player paths, bundle files and tagged UIRoot hierarchy are
 * then set up before LuaHelper hands out the manager. Loads are queued and served by
 * Engine.RunFrame, so tests make a request, run a frame, and only then assert. Bundles produces
 * the manifest and archives, and Zip packs them; the last test also uses Zip to pack an apk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using com.ixrinia.plugin.res.callback;
using com.ixrinia.plugin.res.debuger;
using com.ixrinia.plugin.res.loader.bundle;
using ixrinia.ResouceManager;
using LuaFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The resource plugin driven through LuaFramework.ResourceManager as LuaHelper creates it, on bundles made here.
public class ResourceTests
{
    /// <summary>
    /// Full asset paths as bundles.txt lists them; inside the archives the same entries are stored
    /// under their lower-cased names.
    /// </summary>
    const string Panel = "Assets/_Resource/Panel/UpdateConfirmPanel.prefab", Config = "Assets/_Resource/Config/BuildConfig.txt";
    /// <summary>
    /// One fixed folder is shared by every test instance, so the constructor rewrites the bundles
    /// and removes any downloaded override each time.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "restests");
    readonly ResourceManager rm;

    public ResourceTests()
    {
        Engine.Reset();
        BundlePool.Release();
        // Sets the player roots: the apk path, dir/p, and dir itself. The last test shows that
        // dir/p/download is searched before dir/bundles.
        Engine.SetPlayer(RuntimePlatform.LinuxPlayer, dir + "/game.apk", dir + "/p", dir);
        Directory.CreateDirectory(dir + "/bundles");
        Directory.CreateDirectory(dir + "/p/download");
        // Removes the override common.ab that the last test writes, so other tests read appVer 1
        // again; the folder exists by now, so a missing file is no error.
        File.Delete(dir + "/p/download/common.ab");
        foreach (var e in Bundles("1")) File.WriteAllBytes(dir + "/bundles/" + e.Key, e.Value);
        // The confirm panel and PanelManager are found under UIRoot/<root>, so the five roots are
        // tagged with their own names before the manager exists.
        var ui = new GameObject("UIRoot") { tag = "UIRoot" };
        foreach (string r in new[] { "NormalRoot", "FixedRoot", "PopRoot", "GuideRoot", "ForeMostRoot" })
            new GameObject(r) { tag = r }.transform.SetParent(ui.transform);
        // Obtained last, after the bundle files and tagged roots exist.
        rm = LuaHelper.GetResManager();
    }

    // ui.ab (the confirm panel, the Login panel) needs common.ab (BuildConfig, the Battle scene).
    static Dictionary<string, byte[]> Bundles(string appVer)
    {
        // Each bundle line is "name: dependencies", followed by tab-indented asset paths, so
        // loading the panel also pulls in common.ab. The panel entry lists its children as "name:
        // component", and the confirm test finds them as Text and Quit. The Login panel entry is
        // empty, and the config is JSON whose appVer is the argument.
        return new Dictionary<string, byte[]> {
            ["bundles.txt"] = Encoding.UTF8.GetBytes("ui.ab: common.ab\n\t" + Panel + "\n\tPanels/LoginPanel.unity3d\ncommon.ab:\n\t" + Config + "\n\tAssets/Scenes/Battle.unity\n"),
            ["ui.ab"] = Zip(CompressionLevel.Optimal, Panel.ToLower(), "biaoti: Text\nText: Text\nOK: Button\nQuit: Button", "panels/loginpanel.unity3d", ""),
            ["common.ab"] = Zip(CompressionLevel.Optimal, Config.ToLower(), "{\"appVer\":\"" + appVer + "\",\"resVer\":\"3\"}") };
    }

    // Entries are name, then text or bytes.
    static byte[] Zip(CompressionLevel level, params object[] entries)
    {
        // The archive is disposed before ToArray so its central directory is written into the
        // stream; ToArray still works after the archive has closed the stream.
        var m = new MemoryStream();
        using (var zip = new ZipArchive(m, ZipArchiveMode.Create))
            for (int i = 0; i < entries.Length; i += 2)
                using (var w = zip.CreateEntry((string)entries[i], level).Open())
                    w.Write(entries[i + 1] as byte[] ?? Encoding.UTF8.GetBytes((string)entries[i + 1]));
        return m.ToArray();
    }

    /// <summary>
    /// Requests BuildConfig and runs one frame so the queued callback fires; returns null if the
    /// load was not served in that frame.
    /// </summary>
    string AppVer()
    {
        string ver = null;
        Util.LoadBuildConfig(Config, c => ver = (string)c["appVer"]);
        Engine.RunFrame();
        return ver;
    }

    [Fact]
    public void ConfirmPanelAndBuildConfigArriveAFrameLaterWithTheirBundles()
    {
        var confirm = new UpdateConfirmManager(rm);
        confirm.DownLoadConfirm(null, "msg");
        string ver = null;
        Util.LoadBuildConfig(Config, c => ver = (string)c["appVer"]);
        // Checked before any frame runs: neither the panel nor the config callback has arrived
        // yet.
        Assert.True(ver == null && GameObject.Find("UpdateConfirmPanel(Clone)") == null);
        Engine.RunFrame();
        Assert.Equal("msg", GameObject.Find("UIRoot/NormalRoot/UpdateConfirmPanel(Clone)/Text").GetComponent<Text>().text);
        Assert.NotNull(GameObject.Find("UpdateConfirmPanel(Clone)/Quit").GetComponent<Button>());
        Assert.Equal("1", ver);
        // Loading the panel cached its dependency as well as its own bundle.
        Assert.True(BundlePool.ContainBundleData("ui.ab") && BundlePool.ContainBundleData("common.ab"));
    }

    [Fact]
    public void HigherPriorityGoesFirstAndAFrameServesTwentyRequestsMadeBeforeIt()
    {
        var order = new List<int>();
        // Twenty-one requests: i / 20 gives 0 for i = 0..19 and 1 for i = 20.
        for (int i = 0; i <= 20; i++)
        {
            int p = i / 20; // the last request has priority 1; served, it asks again at priority 1
            rm.LoadAsset(Config, o => { order.Add(p); if (order.Count == 1) rm.LoadAsset(Config, o2 => order.Add(2), null, 1); }, null, p);
        }
        Engine.RunFrame();
        // Only twenty of the twenty-one are served in the frame: the priority-1 request first,
        // then nineteen priority-0 ones. The request made inside the first callback waits for the
        // next frame.
        Assert.Equal(20, order.Count);
        Assert.Equal(1, order[0]);
        Engine.RunFrame();
        // In the next frame, the new priority-1 request (recording 2) goes ahead of the one
        // priority-0 request left over.
        Assert.Equal(new[] { 2, 0 }, order.GetRange(20, 2));
    }

    [Fact]
    public void UnknownPathsAndScenes()
    {
        UnityEngine.Object[] got = null;
        // An unknown path is answered at once, without a frame, with a one-element array holding
        // null.
        rm.LoadAsset("Assets/None.prefab", o => got = o);
        Assert.Equal(new UnityEngine.Object[] { null }, got);
        // Exists answers from the bundles.txt listing, with no load or frame.
        Assert.True(rm.Exists(Panel));
        Assert.False(rm.Exists("Assets/None.prefab"));
        rm.LoadAsset(Panel, o => got = o, typeof(TextAsset)); // the type asked is kept: a prefab is no TextAsset
        Engine.RunFrame();
        Assert.Equal(new UnityEngine.Object[] { null }, got);
        var states = new List<ResourceCallback.LoadSceneState>();
        var plugin = com.ixrinia.plugin.res.ResourceManager.Singleton;
        // Queued before the callback is registered; scenes start only in later frames, so it still
        // hears all three states.
        plugin.LoadSceneAsync("Assets/Scenes/None.unity", LoadSceneMode.Additive);
        plugin.LoadSceneAsync("Assets/Scenes/Battle.unity", LoadSceneMode.Additive);
        plugin.RegisterSceneLoadedCallBack((n, s, p, e) => states.Add(s));
        Engine.RunFrames(3); // one scene a frame: the unknown one, then Battle starts and finishes
        Assert.Equal(new[] { ResourceCallback.LoadSceneState.Error, ResourceCallback.LoadSceneState.Progress, ResourceCallback.LoadSceneState.Finished }, states);
    }

    [Fact]
    public void LuaHearsLoadsScenesAndCleanEvents()
    {
        var lua = rm.gameObject.AddComponent<LuaManager>().lua;
        lua.DoString("log = '' function cb(e, id, o) log = log .. e .. ':' .. tostring(id) .. ':' .. tostring(o) .. ' ' end");
        // The Lua function receives an event code, a request id and the loaded object.
        rm.LoadResourceAsyncCallBack = lua.GetFunction("cb");
        rm.MemClean();
        rm.ForceMemClean();
        rm.ForceAsyncEnd();
        rm.LoadAsset(7, Config, typeof(TextAsset));
        rm.LoadAsset(8, new[] { Config, Panel }, null);
        rm.LoadAsset(9, "none", null);
        rm.LoadAsset(10, new[] { Config, "none" }, null);
        rm.LoadSceneAsync("Assets/Scenes/Battle.unity", 11, LoadSceneMode.Additive);
        Engine.RunFrames(2);
        // The clean calls report at once with codes 100, 101 and 102 and no id. Requests 9 and 10,
        // each holding an unknown path, report code 2 with nil ahead of 7 and 8. Those two arrive
        // in request order, and the two-path request 8 gets an object array. The scene with id 11
        // reports code 6.
        Assert.Equal("100:nil:nil 101:nil:nil 102:nil:nil 2:9:nil 2:10:nil 2:7:BuildConfig (UnityEngine.TextAsset) 2:8:System.Object[] 6:11:nil ", lua["log"]);
    }

    /// <summary>
    /// Sets the five limits from one array in this order; the count, size and interval values are
    /// truncated to int.
    /// </summary>
    static void Limits(params float[] v)
    {
        ResouceManagerConfig.DropFrameTime = v[0];
        ResouceManagerConfig.DropFrame = (int)v[1];
        ResouceManagerConfig.MonoCleanSize = (int)v[2];
        ResouceManagerConfig.MemoryTimeInterval = (int)v[3];
        ResouceManagerConfig.MaxMono = v[4];
    }

    [Fact]
    public void BundlesNoAssetOfWhichIsHeldAreUnloadedByMemCleanUpAndByTheLimits()
    {
        var defaults = new float[] { 600, 20, 100, 5, 1024 };
        // MemCleanUp; then a frame longer than -1 ms dropped over 0 MB; then a memory check each frame over 0 MB
        foreach (var limits in new[] { defaults, new float[] { -1, 1, 0, 5, 1024 }, new float[] { 600, 20, 100, 0, 0 } })
        {
            // Each pass starts with an empty pool, so both bundles are loaded anew.
            BundlePool.Release();
            UnityEngine.Object held = null;
            // Keeping the config asset referenced holds common.ab; the panel callback drops its
            // asset, so nothing in ui.ab is held.
            rm.LoadAsset(Config, o => held = o[0]);
            rm.LoadAsset(Panel, o => { });
            Engine.RunFrame();
            Assert.True(BundlePool.ContainBundleData("ui.ab"));
            // Only the defaults pass asks for cleanup directly; the other two rely on the limits
            // applied for the next frame.
            if (limits == defaults) rm.MemCleanUp();
            Limits(limits);
            Engine.RunFrame();
            // Restored at once because ResouceManagerConfig is static and would otherwise carry
            // the low limits into later passes and tests.
            Limits(defaults);
            Assert.False(BundlePool.ContainBundleData("ui.ab"));
            Assert.True(BundlePool.ContainBundleData("common.ab"));
            // Keeps held reachable until after the asserts, so a collection cannot free the config
            // asset early.
            GC.KeepAlive(held);
        }
    }

    [Fact]
    public void PanelsGoUnderTheRootOfTheirTypeAndClose()
    {
        var lua = rm.gameObject.AddComponent<LuaManager>().lua;
        lua.DoString("LoginPanel = {} function made(go) got = go end");
        var panels = rm.gameObject.AddComponent<PanelManager>();
        // One request per panel type 0 to 4; the asserts show that each lands under a different
        // root.
        for (int t = 0; t < 5; t++) panels.CreatePanel("Panels/LoginPanel", t, lua.GetFunction("made"));
        Engine.RunFrame();
        foreach (string r in new[] { "NormalRoot", "FixedRoot", "PopRoot", "GuideRoot", "ForeMostRoot" })
            Assert.NotNull(GameObject.Find("UIRoot/" + r + "/LoginPanel").GetComponent<LuaBehaviour>());
        Assert.NotNull(lua["got"]);
        // The name passed drops the Panel suffix; only the copy under NormalRoot is checked to be
        // gone after the frame.
        panels.ClosePanel("Login");
        Engine.RunFrame();
        Assert.Null(GameObject.Find("UIRoot/NormalRoot/LoginPanel"));
    }

    [Fact]
    public void DebuggerQueuePageCountsWaitingLoadsAndGoesBack()
    {
        ResDebuger.GetInstance();
        Engine.ClickButton("LoadingQueue");
        Engine.RunGUI();
        // A load queued with a null callback, so the queue page has one Asset entry to count.
        rm.LoadAsset(Config, null);
        Engine.ClickButton("Refresh");
        Engine.RunGUI();
        Assert.Contains(Engine.GuiRecords, d => d.text == "Count" && d.kind == "Label");
        Assert.Contains(Engine.GuiRecords, d => d.text == "1" && d.rect.x == 200); // the Asset row's Count cell
        Engine.ClickButton("Back");
        // After Back and two GUI passes, the main page with its LoadingQueue button is drawn
        // again.
        Engine.RunGUI();
        Engine.RunGUI();
        Assert.Contains(Engine.GuiRecords, d => d.text == "LoadingQueue");
        Engine.RunFrame(); // serves the waiting load
    }

    [Fact]
    public void BundleFilesComeFromTheDownloadThenThePackageThenTheApk()
    {
        Assert.Equal("1", AppVer());
        // A copy in dir/p/download with appVer 2 wins over dir/bundles once the pool is released.
        File.WriteAllBytes(dir + "/p/download/common.ab", Bundles("2")["common.ab"]);
        BundlePool.Release();
        Assert.Equal("2", AppVer());
        File.Delete(dir + "/p/download/common.ab");
        var apk = new List<object>();
        foreach (var e in Bundles("4")) { apk.Add("assets/bundles/" + e.Key); apk.Add(e.Value); }
        // The bundle files are packed into the apk under assets/bundles without compression,
        // holding appVer 4.
        File.WriteAllBytes(dir + "/game.apk", Zip(CompressionLevel.NoCompression, apk.ToArray()));
        Engine.SetPlayer(RuntimePlatform.Android, dir + "/game.apk", dir + "/p", dir);
        BundlePool.Release();
        // On Android the apk's copy is read, even though dir/bundles still holds appVer 1.
        Assert.Equal("4", AppVer());
    }
}
