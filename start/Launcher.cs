using System;
using System.IO;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.Zip;
using LuaFramework;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part for the game. It packs the APK from start/apk, runs as the
/// Android player with that APK, lays out the launch scene and runs the player loop.
/// </summary>
public static class Launcher
{
    public static void Main(string[] args)
    {
        Launch(args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "game-start"));
        Run(600);
        Transform panel = GameObject.Find(UpdateManagrHelper._loadingPanelUrl).transform;
        Console.WriteLine("Launch state " + Util.appVersionState + "; loading panel: " + panel.Find("_Slider_01").GetComponent<Slider>().value.ToString("0%") + " " + panel.Find("_ProgressText").GetComponent<Text>().text);
    }

    /// <summary>
    /// Sets the player up under root (the APK and the persistent folder) and lays out the scene.
    /// </summary>
    public static GameObject Launch(string root)
    {
        string apk = Path.Combine(root, "game.apk");
        Directory.CreateDirectory(root);
        File.Delete(apk);
        using (ZipArchive zip = System.IO.Compression.ZipFile.Open(apk, ZipArchiveMode.Create))
        {
            Pack(zip, Path.Combine(AppContext.BaseDirectory, "apk"), "");
        }
        Engine.SetPlayer(RuntimePlatform.Android, apk, Path.Combine(root, "persistent"), "jar:file://" + apk + "!/assets");
        return LayOutScene();
    }

    /// <summary>
    /// The launch scene: the UIRoot tree with the loading panel, then the game's object with clientApp,
    /// the LuaFramework managers and UpdateMain (internal to the game, so named).
    /// </summary>
    public static GameObject LayOutScene()
    {
        GameObject uiRoot = new GameObject("UIRoot");
        uiRoot.tag = "UIRoot";
        foreach (string name in new[] { "NormalRoot", "FixedRoot", "PopRoot", "GuideRoot", "ForeMostRoot" })
        {
            Add(uiRoot.transform, name).tag = name;
        }
        Transform panel = Add(uiRoot.transform.Find("NormalRoot"), "Loading_01_UI").transform;
        Add(panel, "_Slider_01", typeof(Slider));
        Add(panel, "_LoadingText", typeof(Text));
        Add(panel, "_ProgressText", typeof(Text));
        return new GameObject("GameManager", typeof(clientApp), typeof(LuaManager), typeof(ResourceManager), typeof(PanelManager),
            typeof(SoundManager), typeof(ScreenShotManager), typeof(LoadingUIManager), typeof(UpdateManagrHelper).Assembly.GetType("UpdateMain"));
    }

    /// <summary>
    /// Runs frames until the Lua side has answered (UpdateMain's call to Game.OnInitOK has loaded Game)
    /// or maxFrames pass.
    /// </summary>
    public static void Run(int maxFrames)
    {
        LuaState lua = UnityEngine.Object.FindObjectOfType<LuaManager>().lua;
        for (int i = 0; i < maxFrames && lua["Game"] == null; i++)
        {
            Engine.RunFrame();
        }
    }

    static GameObject Add(Transform parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Stores dir's files under prefix; a folder with an extension (gsx.zip, a bundle) goes in as a zip
    /// of its files, gsx.zip with the password the launch step unpacks it with.
    /// </summary>
    static void Pack(ZipArchive apk, string dir, string prefix)
    {
        foreach (string path in Directory.GetFileSystemEntries(dir))
        {
            string name = prefix + Path.GetFileName(path);
            if (Directory.Exists(path) && !Path.HasExtension(path))
            {
                Pack(apk, path, name + "/");
                continue;
            }
            byte[] data = File.Exists(path) ? File.ReadAllBytes(path) : Zip(path, name.EndsWith("gsx.zip") ? "ZIP_PASSWORD" : null);
            using (Stream s = apk.CreateEntry(name, CompressionLevel.NoCompression).Open())
            {
                s.Write(data);
            }
        }
    }

    static byte[] Zip(string dir, string password)
    {
        MemoryStream ms = new MemoryStream();
        using (ZipOutputStream zip = new ZipOutputStream(ms) { Password = password })
        {
            foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
            {
                zip.PutNextEntry(new ZipEntry(Path.GetRelativePath(dir, file).Replace('\\', '/')));
                zip.Write(File.ReadAllBytes(file));
            }
        }
        return ms.ToArray();
    }
}
