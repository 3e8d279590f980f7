/*
 * Drives the game's C# bindings from inside Lua and checks what the chunks return or change on the
 * C# side. Each test gets a freshly reset engine and a LuaState taken from a LuaManager added to a
 * GameManager object. All three player paths point at one per-instance temporary folder. Script
 * drops Lua modules into that folder's LuaScripts/lua subfolder, from which the game loads modules
 * by name. Dispose resets the engine again and deletes the folder, so no test sees another's
 * objects or files.
 */
using System;
using System.IO;
using FrameWorkUI;
using LuaFramework;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Every job runs from a Lua chunk through the state the game's LuaManager creates. SoundManager and
// UnionAdMgr (event + and -) are driven from Lua in SoundAdsDeviceTests.
public class LuaTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new class instance per test, and the Guid suffix gives each instance its own
    /// folder.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "luatests" + Guid.NewGuid().ToString("N"));
    readonly LuaState lua;

    public LuaTests()
    {
        Engine.Reset();
        Engine.SetPlayer(RuntimePlatform.LinuxPlayer, dir, dir, dir);
        // Script writes straight into this folder and File.WriteAllText does not create missing
        // directories, so the folder must exist first.
        Directory.CreateDirectory(dir + "/LuaScripts/lua");
        lua = new GameObject("GameManager").AddComponent<LuaManager>().lua;
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(dir, true);
    }

    void Script(string module, string text)
    {
        // The file name is the module name. In the lifecycle test, the module name is also the
        // GameObject name.
        File.WriteAllText(dir + "/LuaScripts/lua/" + module + ".lua", text);
    }

    [Fact]
    public void AStarPointVarsReadAndWrite()
    {
        var go = new GameObject("tile");
        lua["go"] = go;
        object[] r = lua.DoString(@"
            local p, q = AStarPoint.New(3, 4), AStarPoint.New(1, 2)
            local at = {p.mPositionX, p.mPositionY, p.mPosition.x, p.mPosition.y}
            p.mParentPoint, p.mGameObject, p.mF, p.mG, p.mH = q, go, 1.5, 2, 3
            p.mPosition, p.transformPosition = {x = 5, y = 6}, {x = 1, y = 2, z = 3}
            p.mPositionX, p.mPositionY, p.mIsObstacle = 7.9, 8, true
            return p, table.concat(at, ','), p.mParentPoint == q, p.mGameObject == go, p.mF + p.mG + p.mH,
                p.mPosition.y, p.transformPosition.z, p.mPositionX, p.mPositionY, p.mIsObstacle, tostring(p)");
        var p = (AStarPoint)r[0];
        // mPositionX and mPositionY come back as Lua integers and print as 3 and 4. The components
        // of mPosition come back as floats and print with a decimal part.
        Assert.Equal("3,4,3.0,4.0", r[1]);
        // 1.5 + 2 + 3 sums to 6.5, and the Vector2 written as a table reads back y = 6.0. The 7.9
        // written to mPositionX reads back as 7.0, and tostring gives the type name.
        Assert.Equal(new object[] { true, true, 6.5, 6.0, 3.0, 7.0, 8.0, true, "AStarPoint" }, r[2..]);
        Assert.Same(go, p.mGameObject);
        Assert.Equal(new Vector2(5, 6), p.mPosition);
        Assert.Equal(7, p.mPositionX); // truncated
    }

    // Errors raised by C# reach Lua as Lua errors at the calling line, with the wrap's message.
    [Fact]
    public void WrapErrorsAreLuaErrors()
    {
        object[] r = lua.DoString(@"
            local p = AStarPoint.New(1, 1)
            local function e(f, ...) return select(2, pcall(f, ...)) end
            return e(AStarPoint.New, 1), e(function() p.mF = 'x' end), e(function() p.mIsObstacle = 1 end),
                e(UIImageGray.SetUIGray, p), e(UIImageGray.Recovery), e(function() return AStarPoint.mF end)", "t");
        // Errors from C# functions handed straight to pcall carry no position. Assignments and
        // indexing inside Lua closures report the chunk line they run on.
        Assert.Equal(new object[] {
            "invalid arguments to ctor method: AStarPoint.New",
            "[string \"t\"]:4: bad argument #2 to 'mF' (number expected, got string)",
            "[string \"t\"]:4: bad argument #2 to 'mIsObstacle' (boolean expected, got number)",
            "bad argument #1 to 'SetUIGray' (Image expected, got AStarPoint)",
            "no overload for method 'Recovery' takes '0' arguments",
            "[string \"t\"]:5: attempt to index mF on a nil value" }, r);
        var ex = Assert.Throws<LuaException>(() => lua.DoString("\nAStarPoint.New()", "u"));
        Assert.Equal("[string \"u\"]:2: invalid arguments to ctor method: AStarPoint.New", ex.Message);
    }

    [Fact]
    public void TouchModeEnum()
    {
        // IntToEnum maps 1 to Off and 0 to On, and tostring gives the member name.
        object[] r = lua.DoString(@"return TouchMode.On, TouchMode.IntToEnum(1), TouchMode.IntToEnum(0) == TouchMode.On,
            tostring(TouchMode.Off)");
        Assert.Equal(new object[] { TouchMode.On, TouchMode.Off, true, "Off" }, r);
    }

    [Fact]
    public void UIImageGrayFromLua()
    {
        var img = new GameObject("icon").AddComponent<Image>();
        img.color = new Color(1, 0, 0, 0.5f);
        lua["img"] = img;
        lua.DoString("UIImageGray.SetUIGray(img)");
        // Pure red greys to 0.299 in every channel, and alpha 0.5 is kept.
        Assert.Equal(new Color(0.299f, 0.299f, 0.299f, 0.5f), img.color);
        lua.DoString("UIImageGray.SetUIGray(img)"); // a second call keeps the own colour, not the grey one
        lua.DoString("UIImageGray.Recovery(img)");
        // Recovery returns the colour held before the first SetUIGray, even after two greying
        // calls.
        Assert.Equal(new Color(1, 0, 0, 0.5f), img.color);
    }

    [Fact]
    public void ScrollerDelegateCallsLuaFunctions()
    {
        var go = new GameObject("list");
        lua["scroller"] = go.AddComponent<EnhancedScroller>();
        lua["cell"] = go.AddComponent<EnhancedScrollerCellView>();
        // Each Lua function backs one delegate method and receives the scroller (and index) passed
        // from C#.
        object[] r = lua.DoString(@"
            local d = FrameWorkUI.EnhancedScrollerLuaDelegate.New(
                function(s) return s == scroller and 7 or -1 end,
                function(s, i) return i * 1.5 end,
                function(s, i, c) return c == 2 and cell or nil end)
            return d, d:GetNumberOfCells(scroller), d:GetCellViewSize(scroller, 3), d:GetCellView(scroller, 1, 2) == cell");
        // 7 comes back as the double 7.0, and 3 * 1.5 gives 4.5. GetCellView yields the cell
        // because c is 2.
        Assert.Equal(new object[] { 7.0, 4.5, true }, r[1..]);
        var d = (EnhancedScrollerLuaDelegate)r[0];
        lua["d"] = d;
        // A Lua error inside the delegate surfaces in C# as a LuaException.
        lua.DoString("d.GetCellViewSizeFunc = function(s, i) error('no size ' .. i) end");
        // The function field is replaced from Lua and then called from C# with a null scroller;
        // index 5 ends up in the message.
        Assert.Contains("no size 5", Assert.Throws<LuaException>(() => d.GetCellViewSize(null, 5)).Message);
    }

    [Fact]
    public void DelegateBoundToTable()
    {
        // The table passed after the function is bound as self on every call.
        object[] r = lua.DoString(@"
            local t = {n = 0}
            local h = UnionAdMgr.UnionRewardAdHandler(function(self, a, id) self.n = self.n + a end, t)
            return h, t");
        ((UnionAdMgr.UnionRewardAdHandler)r[0])(5, "x");
        lua["t"] = r[1];
        // A dotted key reads a nested field, and the Lua number comes back as a double.
        Assert.Equal(5.0, lua["t.n"]);
    }

    [Fact]
    public void LuaBehaviourForwardsPanelLifecycle()
    {
        Script("LoginPanel", @"LoginPanel = {calls = ''}
            function LoginPanel.Awake(go) LoginPanel.go = go LoginPanel.calls = LoginPanel.calls .. 'A' end
            function LoginPanel.Start() LoginPanel.calls = LoginPanel.calls .. 'S' end
            function LoginPanel.OnDestroy() LoginPanel.calls = LoginPanel.calls .. 'D' end");
        var go = new GameObject("LoginPanel");
        go.AddComponent<LuaBehaviour>();
        // This frame runs the pending Start after Awake has appended A, so S follows.
        Engine.RunFrame();
        UnityEngine.Object.Destroy(go);
        // Destroy only queues the object, so OnDestroy runs in this second frame and D comes last.
        Engine.RunFrame();
        Assert.Equal("ASD", lua["LoginPanel.calls"]);
        // Awake received the GameObject itself.
        Assert.Same(go, lua["LoginPanel.go"]);
    }
}
