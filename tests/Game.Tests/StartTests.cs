/*
 * Tests drive the game's startup end to end through Launcher and the Engine test double, then
 * check the log, the unpacked Lua files, PlayerPrefs and the loading panel's widgets. Each test
 * gets a fresh temporary root, and both the constructor and Dispose reset Engine so no scene or
 * prefs state leaks between tests. Dispose also deletes the root. Launch resets Engine but keeps
 * the root, so a single test can launch several times and see which files survive between
 * launches.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using BundleSolution;
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : IDisposable
{
    /// <summary>
    /// The exact log line the Lua entry script writes once it runs; finding it proves both
    /// unpacking and the Lua hand-over worked.
    /// </summary>
    const string LuaLine = "Game.OnInitOK: Lua is running; AStarPoint.New(3, 4) has mPositionX 3, mPositionY 4";
    const string Confirm = "UIRoot/NormalRoot/UpdateConfirmPanel(Clone)";
    /// <summary>
    /// xunit builds a new instance per test, so every test gets its own random root folder.
    /// </summary>
    readonly string root = Path.Combine(Path.GetTempPath(), "start-" + Path.GetRandomFileName());
    string Lua => root + "/persistent/LuaScripts/lua";
    /// <summary>
    /// Looked up by path on every access, so it always reads the panel in the scene that is current
    /// at that moment.
    /// </summary>
    static Transform Panel => GameObject.Find(UpdateManagrHelper._loadingPanelUrl).transform;

    public StartTests() { Engine.Reset(); }

    public void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(root)) Directory.Delete(root, true);
    }

    /// <summary>
    /// The stored version is written after Launcher.Launch and before Run, so the startup code
    /// reads it as the version installed before this launch.
    /// </summary>
    GameObject Launch(string storedVersion = null)
    {
        Engine.Reset();
        GameObject game = Launcher.Launch(root);
        if (storedVersion != null) PlayerPrefs.SetString(UpdateManagrHelper.APP_VERSION_KEY, storedVersion);
        Launcher.Run(100);
        return game;
    }

    [Fact]
    public void LaunchUnpacksTheScriptsWhenResVerIsNewAndCallsGameOnInitOK()
    {
        Launch();
        Engine.RunFrames(2); // the bar stays at 70% after the hand-over
        Assert.Contains(LuaLine, Engine.Logs);
        Assert.True(File.Exists(Lua + "/Game.lua"));
        Assert.Equal(0.7f, Panel.Find("_Slider_01").GetComponent<Slider>().value);
        Assert.Equal(Settings.loadingResource, Panel.Find("_ProgressText").GetComponent<Text>().text);
        // After the first launch the stored app version is 1.0.0; the three launches walk
        // appVersionState through first install, same version and changed version.
        Assert.Equal("1.0.0", PlayerPrefs.GetString(UpdateManagrHelper.APP_VERSION_KEY, ""));
        Assert.Equal("Initialzie", Util.appVersionState);

        File.WriteAllText(Lua + "/marker", "");
        Launch(); // same resVer: the folder is kept as it is
        Assert.True(File.Exists(Lua + "/marker"));
        Assert.Contains(LuaLine, Engine.Logs);
        Assert.Equal("Common", Util.appVersionState);

        // "0.9" differs from the stored 1.0.0, so the state is UpdateNow and the scripts are
        // extracted again, which removes the marker file.
        Launch("0.9"); // resVer changed: unpacked afresh
        Assert.False(File.Exists(Lua + "/marker"));
        Assert.True(File.Exists(Lua + "/Game.lua"));
        Assert.Equal("UpdateNow", Util.appVersionState);
        Assert.Equal("1.0.0", PlayerPrefs.GetString(UpdateManagrHelper.APP_VERSION_KEY, ""));
    }

    [Fact]
    public void ADownloadedArchiveIsUnpackedPastAnEmptyFileAndThenRemoved()
    {
        // A downloaded archive under persistent/download; its zero-length first entry checks that
        // extraction carries on past empty files.
        string download = root + "/persistent/download/gsx.zip";
        Directory.CreateDirectory(Path.GetDirectoryName(download));
        using (ZipArchive zip = ZipFile.Open(download, ZipArchiveMode.Create))
        {
            zip.CreateEntry("empty.lua");
            // Game.lua is copied from the packaged bundle in the test output, so the archive holds
            // a real entry script.
            zip.CreateEntryFromFile(Path.Combine(AppContext.BaseDirectory, "apk/assets/bundles/gsx.zip/Game.lua"), "Game.lua");
        }
        Launch();
        Assert.Contains(LuaLine, Engine.Logs);
        Assert.True(File.Exists(Lua + "/Game.lua"));
        // The archive is deleted once its contents are unpacked.
        Assert.False(File.Exists(download));
    }

    [Fact]
    public void OfflineNetErrorConfirmRetriesOnItsQuitAnswerAndQuitsOnOk()
    {
        Launcher.Launch(root);
        Engine.RunFrame(); // UpdateMain adds the helper; the helper starts next frame
        // The code keeps hot update off; it is turned on to reach its network check.
        typeof(UpdateManagrHelper).GetField("useHotUpdate", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(UnityEngine.Object.FindObjectOfType<UpdateManagrHelper>(), true);
        // With no reachability the network check fails and the error confirm panel is loaded.
        Engine.internetReachability = NetworkReachability.NotReachable;
        Engine.RunFrames(3);
        GameObject confirm = GameObject.Find(Confirm);
        Assert.Equal("错误提示", confirm.transform.Find("biaoti").GetComponent<Text>().text);
        Assert.Equal(Settings.netError, confirm.transform.Find("Text").GetComponent<Text>().text);

        confirm.transform.Find("Quit").GetComponent<Button>().onClick.Invoke(); // _quitConfirm: retry
        // UnityEngine.Object's overloaded equality reports a destroyed object as null, so this
        // checks that the click destroyed the panel.
        Assert.True(confirm == null);
        Engine.RunFrames(3); // still offline: the update starts again and loads the confirm again
        confirm = GameObject.Find(Confirm);
        // Choosing retry never requests a quit; only the OK button does.
        Assert.False(Engine.QuitRequested);
        confirm.transform.Find("OK").GetComponent<Button>().onClick.Invoke(); // _okConfirm: quit
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void RepariClientRemovesTheUnpackedScriptsAndRestartsTheDevice()
    {
        GameObject game = Launch();
        Assert.True(Directory.Exists(Lua));
        // Repairing a launched client deletes the unpacked Lua folder and asks the device to
        // restart, which the Engine double records as a logged Java call.
        game.AddComponent<RepairClientManager>().RepariClient();
        Assert.False(Directory.Exists(Lua));
        Assert.Contains("Java call: com.ixrinia.dog.lib.Restart.restart", Engine.Logs);
    }

    [Fact]
    public void LoadingUIManagerShowsTextsMovesAndHidesTheScenesLoadingPanel()
    {
        // LayOutScene builds the scene without running the startup, so the panel still shows its
        // default loading text.
        LoadingUIManager loading = Launcher.LayOutScene().GetComponent<LoadingUIManager>();
        Text text = Panel.Find("_LoadingText").GetComponent<Text>();
        Assert.Equal("亲爱的船长，请您稍等片刻！", text.text);
        loading.ShowLoadingText("x");
        loading.SetSliderPercentage(0.25f);
        Assert.Equal("x", text.text);
        Assert.Equal(0.25f, Panel.Find("_Slider_01").GetComponent<Slider>().value);
        // DisposeLoading takes the panel out of the scene and ShowLoading puts it back; both are
        // checked with a lookup by path.
        loading.DisposeLoading();
        Assert.Null(GameObject.Find(UpdateManagrHelper._loadingPanelUrl));
        loading.ShowLoading();
        Assert.NotNull(GameObject.Find(UpdateManagrHelper._loadingPanelUrl));
    }
}
