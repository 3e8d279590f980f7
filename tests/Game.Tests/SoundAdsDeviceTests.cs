/*
 * Tests SoundManager, the two ad managers, starting XunFei speech, free disk space and DOSpiral
 * tweens, some of them through Lua via a LuaManager. Each instance points all player roots at its
 * own temp folder, which Dispose deletes. Ad callbacks are queued by the load and show calls and
 * delivered only when the static UpdateCheck runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using LuaFramework;
using UnityEngine;
using Xunit;

public class SoundAdsDeviceTests : IDisposable
{
    /// <summary>
    /// A new Guid per test instance keeps the folders apart.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "misc" + Guid.NewGuid().ToString("N"));

    public SoundAdsDeviceTests()
    {
        Engine.Reset();
        Engine.SetPlayer(RuntimePlatform.LinuxPlayer, dir, dir, dir);
    }

    public void Dispose() { if (Directory.Exists(dir)) Directory.Delete(dir, true); }

    /// <summary>
    /// A fresh GameObject per call, so each Lua state is separate.
    /// </summary>
    static LuaInterface.LuaState Lua() { return new GameObject("Lua").AddComponent<LuaManager>().lua; }

    static AudioClip Clip(string name) { return new AudioClip { name = name }; }

    [Fact]
    public void SoundManagerPlaysEachSourceAndStopsIt()
    {
        var sm = new GameObject("GameManager").AddComponent<SoundManager>();
        AudioSource[] s = sm.GetComponents<AudioSource>(); // music, effects, voice
        GameObject npc = new GameObject("npc"), door = new GameObject("door");
        AudioClip bgm = Clip("bgm"), hit = Clip("hit"), hit2 = Clip("hit2"), talk = Clip("talk"), talk2 = Clip("talk2");
        LuaInterface.LuaState lua = Lua();
        lua["sm"] = sm; lua["bgm"] = bgm; lua["hit"] = hit; lua["hit2"] = hit2; lua["talk"] = talk; lua["talk2"] = talk2;
        lua["npc"] = npc; lua["door"] = door;
        // ProLoadingSoundAssetBound caches bgm under its key, so PlayBacksound can be given nil.
        // Play and PlayVoice fire one-shots, while the Clip variants set the source's clip. Play3D
        // adds an AudioSource on the target at the given start time.
        lua.DoString(@"sm:ProLoadingSoundAssetBound('bgm', bgm) sm:PlayBacksound('bgm', true, nil)
            sm:Play(hit) sm:PlayClip(hit2) sm:PlayVoice(talk) sm:PlayVoiceClip(talk2)
            sm:Play3D(hit, npc, true, 1.5) sm:Play3D(hit2, door, false) sm:Stop3D(door)
            on = sm:CanPlayBackSound() and sm:CanPlaySoundEffect()");
        Assert.True((bool)lua["on"]);
        Assert.True(s[0].clip == bgm && s[0].loop && s[0].isPlaying);
        Assert.True(s[1].oneShotClip == hit && s[1].clip == hit2 && !s[1].loop && s[1].isPlaying);
        Assert.True(s[2].oneShotClip == talk && s[2].clip == talk2 && s[2].isPlaying);
        var n = npc.GetComponent<AudioSource>();
        Assert.True(n.clip == hit && n.loop && n.time == 1.5f && n.spatialBlend == 1 && n.isPlaying);
        var d = door.GetComponent<AudioSource>();
        // Stop3D stops the door source but leaves its clip in place.
        Assert.True(d.clip == hit2 && !d.loop && d.time == 0 && !d.isPlaying);

        lua.DoString("sm:StopEffect() sm:StopVoice() sm:StopBackGround()");
        Assert.All(s, a => Assert.False(a.isPlaying));
    }

    [Fact]
    public void SwitchesOffOrCanPlayFalseKeepEverythingQuiet()
    {
        var sm = new GameObject("GameManager").AddComponent<SoundManager>();
        AudioSource[] s = sm.GetComponents<AudioSource>();
        var npc = new GameObject("npc");
        sm.PlayBacksound("x", true, Clip("bgm"));
        // Repeating the key with false leaves the music source stopped.
        sm.PlayBacksound("x", false, Clip("bgm"));
        Assert.False(s[0].isPlaying);
        sm.PlayBacksound("unknown", true, null); // no clip given or cached
        Assert.False(s[0].isPlaying);

        // Storing "0" under these keys switches music and effects off; every call after that plays
        // nothing, and Play3D adds no source.
        PlayerPrefs.SetString("BackSound", "0");
        PlayerPrefs.SetString("SoundEffect", "0");
        Assert.False(sm.CanPlayBackSound() || sm.CanPlaySoundEffect());
        sm.PlayBacksound("x", true, Clip("bgm"));
        sm.Play(Clip("a")); sm.PlayClip(Clip("b")); sm.PlayVoice(Clip("c")); sm.PlayVoiceClip(Clip("d"));
        sm.Play3D(Clip("e"), npc, true, 0);
        Assert.All(s, a => Assert.False(a.isPlaying));
        Assert.Null(npc.GetComponent<AudioSource>());
    }

    // adType codes of the ad stand-in: 1 loaded, 2 shown, 3 rewarded, 4 closed.
    [Theory, InlineData("UnionAdMgr"), InlineData("UnionAdMgr_IOS")]
    public void RewardAdReachesLuaHandlerUntilRemoved(string cls)
    {
        var lua = Lua();
        // The handler is added and removed with Lua's + and - on the delegate. Nothing arrives
        // before UpdateCheck; the load then yields code 1 and the show yields 2, 3 and 4. After
        // removal, the later load and show add nothing, so got stays at four entries.
        lua.DoString(@"local M = " + cls + @"
            ad = M.Instance() ad.RewardAdID = 'r1' got = {}
            function h(t, id) got[#got + 1] = t .. ':' .. id end
            ad.unionRewardAdHandler = ad.unionRewardAdHandler + h
            ad:LoadRewardAd() ready = ad:RewardADReady() before = #got
            M.UpdateCheck() ad:ShowRewardAd() M.UpdateCheck()
            after = table.concat(got, ' ') ready2 = ad:RewardADReady()
            ad.unionRewardAdHandler = ad.unionRewardAdHandler - h
            ad:LoadRewardAd() ad:ShowRewardAd() M.UpdateCheck()");
        Assert.True((bool)lua["ready"]);
        Assert.Equal(0.0, Convert.ToDouble(lua["before"])); // queued until UpdateCheck
        Assert.Equal("1:r1 2:r1 3:r1 4:r1", lua["after"]);
        // Showing the ad uses it up, so it is no longer ready.
        Assert.False((bool)lua["ready2"]);
        Assert.Equal(4.0, Convert.ToDouble(lua.DoString("return #got")[0]));
    }

    [Fact]
    public void FullScreenAdLoadedCallbackRunsInUpdateCheck()
    {
        var ad = new UnionAdMgr { FullScreenVideoID = "f1" };
        var got = new List<string>();
        ad.unionFullScreenHandler += (t, id) => got.Add(t + ":" + id);
        ad.LoadFullScreenVideoAd();
        // The ad is ready right after the load, though the loaded callback waits for UpdateCheck.
        Assert.True(ad.FullScreeVideoReady());
        Assert.Empty(got);
        UnionAdMgr.UpdateCheck();
        Assert.Equal(new[] { "1:f1" }, got);
        ad.ShowFullScreenVideoAd();
        UnionAdMgr.UpdateCheck();
        Assert.Equal(new[] { "1:f1", "2:f1", "4:f1" }, got); // no reward for a full-screen ad
        ad.LoadFullScreenVideoAd();
        // Disposing a loaded ad clears its ready state.
        ad.DisposeFullScreenVideoAd();
        Assert.False(ad.FullScreeVideoReady());
    }

    [Fact]
    public void XunFeiStartsTheDevicesSpeechListener()
    {
        Engine.SetPlayer(RuntimePlatform.Android, dir, dir, dir);
        var x = new GameObject("XunFei").AddComponent<XunFeiTestManeger>();
        x.Init();
        x.StartListener();
        // On the Android player StartListener reaches the activity's Java method, and Engine
        // records that call in Logs.
        Assert.Contains("Java call: com.unity3d.player.UnityPlayerActivity.startSpeechListener", Engine.Logs);
    }

    [Fact]
    public void FreeDiskSpaceComesFromTheDiskOnAndroid()
    {
        Assert.Equal(1024, DevicesInfoUtil.GetFreeDiskSpace()); // off Android: the fallback
        Engine.SetPlayer(RuntimePlatform.Android, dir, dir, dir);
        Directory.CreateDirectory(dir);
        long mb = new DriveInfo(dir).AvailableFreeSpace / (1024 * 1024);
        // On Android the value is the drive's free megabytes; ±64 MB allows for other writes
        // between the two readings.
        Assert.InRange(DevicesInfoUtil.GetFreeDiskSpace(), mb - 64, mb + 64);
    }

    static void Near(Vector3 want, Vector3 got)
    {
        // Tolerance 1e-3; the message prints both vectors.
        Assert.True((want - got).magnitude < 1e-3f, "want " + want + " got " + got.x + "," + got.y + "," + got.z);
    }

    [Fact]
    public void DOSpiralMovesTransformAndRigidbodyAlongSpiral()
    {
        // Position after t s: start + axis*depth*t + speed*t*(cos a, sin a) in the (right, up) plane of
        // the forward axis, a = 2*pi*frequency*t. One frame is 0.02 s.
        var tr = new GameObject("t").transform;
        tr.localPosition = new Vector3(1, 2, 3);
        // Duration 1, speed 2, frequency 0.25, depth 1 along forward. At t = 0.5, a = 45 deg and r
        // = 1, giving (1,2,3) + (0.707,0.707,0.5). At t = 1, a = 90 deg and r = 2, giving (1,4,4).
        tr.DOSpiral(1, null, SpiralMode.Expand, 2, 0.25f, 1); // no axis: forward
        var rb = new GameObject("rb").AddComponent<Rigidbody>();
        rb.transform.position = new Vector3(0.6f, 0, 0);
        // Frequency 0.5 and depth 0; at t = 1, a = 180 deg and r = 1, so the body ends at 0.6 - 1
        // = -0.4.
        rb.DOSpiral(1, Vector3.zero, SpiralMode.Expand, 0, 0.5f, 0, false); // speed 0 becomes 1
        var snap = new GameObject("snap").AddComponent<Rigidbody>();
        snap.transform.position = new Vector3(0.6f, 0, 0);
        // Snapping rounds each position: (0.776, 0.243) becomes (1, 0), and the end at -0.4
        // becomes 0.
        snap.DOSpiral(1, Vector3.zero, SpiralMode.Expand, 0, 0.5f, 0, true);

        Engine.RunFrames(15); // t = 0.3: rigidbodies at a = 54 deg, r = 0.3
        Near(new Vector3(0.6f + 0.3f * 0.587785f, 0.3f * 0.809017f, 0), rb.position);
        Near(new Vector3(1, 0, 0), snap.position);
        Engine.RunFrames(10); // t = 0.5: a = 45 deg, r = 1
        Near(new Vector3(1.707107f, 2.707107f, 3.5f), tr.localPosition);
        Engine.RunFrames(40); // ends at t = 1
        Near(new Vector3(1, 4, 4), tr.localPosition);
        Near(new Vector3(-0.4f, 0, 0), rb.position);
        Near(Vector3.zero, snap.position);
    }
}
