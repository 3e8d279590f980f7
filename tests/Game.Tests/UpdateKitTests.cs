/*
 * Tests the update kit against a local HttpListener that serves an in-memory dictionary of files
 * from a background thread. The Http adapters are exercised directly. UpdateLogic is driven frame
 * by frame through Engine until an expected EventId arrives, and each test compares the recorded
 * event sequence and the files in the download folder. File lists are built with Line as name,
 * length and MD5 hex. Dispose closes the listener, which ends the serving loop, restores chunkSize
 * and deletes the temporary folder.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using BundleSolution;
using BundleSolutionSDK;
using BundleSolutionSDK.Android;
using UnityEngine;
using Xunit;

public class UpdateKitTests : IDisposable
{
    readonly HttpListener server = new HttpListener();
    readonly ConcurrentDictionary<string, string> files = new ConcurrentDictionary<string, string>();
    /// <summary>
    /// The GUID makes the folder unique for each test instance.
    /// </summary>
    readonly string url, dir = Path.Combine(Path.GetTempPath(), "updatekit" + Guid.NewGuid().ToString("N"));
    readonly string dl;
    readonly List<EventId> ids = new List<EventId>();
    UpdateLogic logic;

    public UpdateKitTests()
    {
        Engine.Reset();
        // All three player paths point at the temporary folder, so the update kit's download
        // folder is dir/download/.
        Engine.SetPlayer(RuntimePlatform.LinuxPlayer, dir, dir, dir);
        dl = dir + "/download/";
        Directory.CreateDirectory(dl);
        url = "http://127.0.0.1:" + FreePort() + "/";
        server.Prefixes.Add(url);
        server.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Dispose()
    {
        server.Close();
        Settings.chunkSize = 65536;
        Directory.Delete(dir, true);
    }

    /// <summary>
    /// Binding to port 0 lets the OS choose a free port, which is then released; at 230 this gives
    /// a port with no listener, so the connection is refused.
    /// </summary>
    static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    // Serves `files`: honours Range (206) unless the path starts with whole/ (200); else 404 "missing".
    void Serve()
    {
        while (true)
        {
            HttpListenerContext c;
            // GetContext throws once Dispose closes the listener, which ends the loop.
            try { c = server.GetContext(); } catch { return; }
            string path = c.Request.Url.AbsolutePath.Substring(1), range = c.Request.Headers["Range"];
            // The whole/ prefix is stripped, so both paths serve the same file; on a miss, text
            // stays null and the body "missing" is sent with a 404.
            byte[] body = Encoding.UTF8.GetBytes(files.TryGetValue(path.Replace("whole/", ""), out var text) ? text : "missing");
            if (text == null)
                c.Response.StatusCode = 404;
            else if (range != null && !path.StartsWith("whole/"))
            {
                // Substring(6) skips "bytes="; the end is inclusive, so bytes=6-10 of "hello
                // world" gives body[6..11], which is "world".
                int[] r = range.Substring(6).Split('-').Select(int.Parse).ToArray();
                body = body[r[0]..(r[1] + 1)];
                c.Response.StatusCode = 206;
            }
            c.Response.OutputStream.Write(body);
            c.Response.Close();
        }
    }

    /// <summary>
    /// Send yields AsyncOperations; each one is spun for up to 10 s until it reports isDone, and
    /// the test fails if it does not.
    /// </summary>
    static HttpRequest Send(HttpRequest request)
    {
        var e = request.Send();
        while (e.MoveNext())
            Assert.True(SpinWait.SpinUntil(() => ((AsyncOperation)e.Current).isDone, 10000));
        return request;
    }

    [Fact]
    public void AdaptersFetchWholeAndRangedAndReportErrors()
    {
        files["a.txt"] = "hello world";
        foreach (var name in new[] { "MyHttp", "HttpSample" })
        {
            // Both adapters are loaded by name from UpdateLogic's assembly and must pass the same
            // checks.
            var http = (Http)Activator.CreateInstance(typeof(UpdateLogic).Assembly.GetType(name));
            var r = Send(http.Get(url + "a.txt"));
            Assert.False(r.IsError());
            Assert.Equal("hello world", r.Text());
            Assert.Equal(Encoding.UTF8.GetBytes("hello world"), r.Data());
            r = Send(http.Get(url + "a.txt", 6, 5)); // Range bytes=6-10
            Assert.False(r.IsError());
            Assert.Equal("world", r.Text());
            // The whole/ path ignores Range and answers 200 with the full body, which the adapter
            // reports as an error for a ranged request.
            Assert.True(Send(http.Get(url + "whole/a.txt", 6, 5)).IsError());
            r = Send(http.Get(url + "none"));
            Assert.True(r.IsError());
            // For a 404 the error message is the response body.
            Assert.Equal("missing", r.ErrorMessage());
            r = Send(http.Get("http://127.0.0.1:" + FreePort() + "/a.txt"));
            Assert.True(r.IsError());
            Assert.Contains("refused", r.ErrorMessage());
        }
    }

    static string Line(string name, string text)
    {
        // For example, Line("b.txt", "bb") gives "b.txt 2 " plus 32 hex digits and a newline; the
        // length counts characters, which equals bytes only for ASCII text.
        return name + " " + text.Length + " " + Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text))) + "\n";
    }

    // UpdateLogic as UpdateManagrHelper drives it: applies on DownloadFinished with `mode`.
    void Start(VerifyMode mode, Action<EventId> more = null)
    {
        // A new component for each call; every event is recorded, DownloadFinished sets the verify
        // mode before applying, and the extra hook runs last.
        logic = new GameObject("update").AddComponent<UpdateLogic>();
        logic.onUpdateEvent += (id, m) =>
        {
            ids.Add(id);
            if (id == EventId.DownloadFinished)
            {
                m.verifyMode = mode;
                m.StartApplyUpdate();
            }
            more?.Invoke(id);
        };
        logic.StartInitializes(url);
    }

    /// <summary>
    /// Runs up to 5000 frames with a 1 ms sleep so the server thread and requests can make
    /// progress; on timeout it returns quietly and the test's asserts report the failure.
    /// </summary>
    void RunUntil(EventId id)
    {
        for (int i = 0; i < 5000 && !ids.Contains(id); i++)
        {
            Engine.RunFrame();
            Thread.Sleep(1);
        }
    }

    /// <summary>
    /// The full event order of a successful download followed by an apply.
    /// </summary>
    static readonly EventId[] Applied = { EventId.Updating, EventId.DownloadReady, EventId.TransferBegin, EventId.TransferEnd,
        EventId.DownloadFinished, EventId.ApplyCheck, EventId.ApplyReady, EventId.PatchBegin, EventId.PatchEnd, EventId.ApplyFinished };

    [Fact]
    public void UpdateDownloadsChangedFilesInChunksAndAppliesThem()
    {
        // With 4-byte chunks, a.bin needs several ranged requests; Dispose restores 65536.
        Settings.chunkSize = 4;
        // Local list: a.bin "old" and b.txt. Server: a.bin changed, b.txt the same, sub/c.txt new.
        File.WriteAllText(dl + "_list", Line("a.bin", "old") + Line("b.txt", "bb"));
        File.WriteAllText(dl + "a.bin", "old");
        files["a.bin"] = "new content";
        files["sub/c.txt"] = "c";
        files["_list"] = Line("a.bin", "new content") + Line("b.txt", "bb") + Line("sub/c.txt", "c");
        // CtrlWait at DownloadReady holds the transfer; the five extra frames prove no event
        // follows until CtrlContinue.
        Start(VerifyMode.Relaxed, id => { if (id == EventId.DownloadReady) logic.CtrlWait(); });
        RunUntil(EventId.DownloadReady);
        Engine.RunFrames(5);
        Assert.Equal(EventId.DownloadReady, ids.Last());
        logic.CtrlContinue();
        RunUntil(EventId.ApplyFinished);
        Assert.Equal(Applied, ids);
        Assert.Equal(12, logic.updateManager_.downloadSize); // a.bin 11 (chunks 4+4+3) + c.txt 1; b.txt unchanged
        Assert.Equal(1f, logic.updateManager_.progress);
        Assert.Equal("new content", File.ReadAllText(dl + "a.bin"));
        Assert.Equal("c", File.ReadAllText(dl + "sub/c.txt"));
        // b.txt is unchanged in the list, so it is never fetched even though it is missing
        // locally.
        Assert.False(File.Exists(dl + "b.txt"));
        // After the apply, the local list is replaced by the server's list.
        Assert.Equal(files["_list"], File.ReadAllText(dl + "_list"));
    }

    [Fact]
    public void FailedRequestWaitsForContinueThenUpToDate()
    {
        File.WriteAllText(dl + "_list", Line("b.txt", "bb"));
        Start(VerifyMode.Relaxed);
        // The list request returns 404, so FailedRequests is raised and the logic waits;
        // CtrlContinue makes it request the list again.
        RunUntil(EventId.FailedRequests); // no list on the server yet: 404
        files["_list"] = Line("b.txt", "bb");
        logic.CtrlContinue();
        RunUntil(EventId.DownloadUptodate);
        // The fetched list matches the local one, so nothing is downloaded.
        Assert.Equal(new[] { EventId.Updating, EventId.FailedRequests, EventId.DownloadUptodate }, ids);
    }

    [Fact]
    public void CorruptDownloadFailsStrictApplyAndRestartRepairs()
    {
        files["a.bin"] = "evil"; // same size as the listed "good", other hash
        files["_list"] = Line("a.bin", "good");
        // Strict mode fails on the hash mismatch; the hook fixes the server file and restarts
        // through InitVariables, ClearApplyFlag and DownLoadBegin, giving six events, ApplyFailed,
        // then the full sequence.
        Start(VerifyMode.Strict, id =>
        {
            if (id != EventId.ApplyFailed)
                return;
            files["a.bin"] = "good";
            logic.InitVariables();
            logic.updateManager_.ClearApplyFlag();
            logic.DownLoadBegin();
        });
        RunUntil(EventId.ApplyFinished);
        Assert.Equal(Applied.Take(6).Append(EventId.ApplyFailed).Concat(Applied), ids);
        Assert.Equal(1f, logic.updateManager_.progress);
        Assert.Equal("good", File.ReadAllText(dl + "a.bin"));
    }

    [Fact]
    public void ApkFileSystemReadsStoredEntriesUnderBasePath()
    {
        string apk = Path.Combine(dir, "game.apk");
        // Entries are stored without compression; one lies outside the assets/bin base.
        using (var zip = ZipFile.Open(apk, ZipArchiveMode.Create))
            foreach (var name in new[] { "assets/other.txt", "assets/bin/Data/a.txt", "assets/bin/b.bin" })
                using (var s = zip.CreateEntry(name, CompressionLevel.NoCompression).Open())
                    s.Write(Encoding.UTF8.GetBytes("<" + name + ">"));
        Engine.SetPlayer(RuntimePlatform.Android, apk, dir, "jar:file://" + apk + "!/assets");
        // The leading slash and backslash in the base path are normalised. Lookups ignore case,
        // names come back relative to the base with their stored case, and entries outside the
        // base are not found.
        var fs = new APKFileSystem("/assets\\bin");
        Assert.True(fs.Exists("data/A.TXT"));
        Assert.Equal(new[] { "Data/a.txt", "b.bin" }, fs.GetFiles().OrderBy(n => n, StringComparer.Ordinal));
        Assert.Equal(18, fs.GetLength("B.bin")); // "<assets/bin/b.bin>"
        using (var s = fs.OpenRead("data/a.txt"))
            Assert.Equal("<assets/bin/Data/a.txt>", new StreamReader(s).ReadToEnd());
        Assert.Throws<FileNotFoundException>(() => fs.OpenRead("other.txt"));
    }
}
