/*
 * Checks camera helpers, UI depth and page-turn layout, tile building, input and physics message
 * agents, way paths, shadow projection, bone scaling, video visibility, localization and device
 * info, each on a few objects built in the test. Engine's player loop does the driving: RunFrame
 * runs component updates, DrawGizmos fills GizmoRecords, SendMessage delivers named messages, and
 * Logs gathers log lines. The constructor's Engine.Reset clears objects, records and logs, so each
 * test starts empty. Go places new objects at a world position, and Near compares vectors to
 * within 1e-4.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

// The first commit's scene components, each in a small scene driven through Engine's player loop.
public class SceneComponentsTests
{
    public SceneComponentsTests() { Engine.Reset(); }

    static GameObject Go(string name, Vector3 pos, Transform parent = null)
    {
        var g = new GameObject(name);
        // Parents without keeping the world position, then sets the world position, so pos is
        // world space under any parent.
        g.transform.SetParent(parent, false);
        g.transform.position = pos;
        return g;
    }

    /// <summary>
    /// A distance under 1e-4 counts as equal; the message prints both vectors in full.
    /// </summary>
    static void Near(Vector3 e, Vector3 a) { Assert.True((e - a).magnitude < 1e-4f, $"expected {e.x},{e.y},{e.z} got {a.x},{a.y},{a.z}"); }

    [Fact]
    public void CamToolSitsAtDistanceAlongTargetRotationPlusRotaLookingAtTarget()
    {
        var target = Go("target", new Vector3(1, 2, 3));
        target.transform.eulerAngles = new Vector3(0, 45, 0);
        var tool = Go("cam", Vector3.zero).AddComponent<CamTool>();
        tool.target = target.transform;
        tool.dis = 2;
        tool.rota = new Vector3(0, 45, 0);
        // One frame lets CamTool place and aim the camera.
        Engine.RunFrame();
        // Yaw 45 + 45 = 90 turns forward to +x: 2 units right of the target, looking back along -x.
        Near(new Vector3(3, 2, 3), tool.transform.position);
        Near(new Vector3(-1, 0, 0), tool.transform.forward);
    }

    [Fact]
    public void CameraZoneClampsInZoneAxesNarrowsOnWideScreensAndResetsOnce()
    {
        var zone = Go("zone", new Vector3(10, 0, 0)).AddComponent<CameraZone>();
        zone.transform.eulerAngles = new Vector3(0, 90, 0);
        zone.transform.localScale = new Vector3(2, 1, 1);
        // The camera is held within half of Zone on each local axis, that is ±2, ±1 and ±3.
        zone.Zone = new Vector3(4, 2, 6);
        zone.Enabled = true;
        var cam = Go("camera", new Vector3(20, 5, 1)).AddComponent<Camera>();
        zone.camera = cam;
        // Zone axes: world offset = (c, b, -2a) for local (a, b, c).
        Engine.RunFrame();
        Near(new Vector3(13, 1, 1), cam.transform.position); // local (-0.5,5,10) -> (-0.5,1,3)
        // MoveCamera works in the zone's local units: (-0.5,1,3) + (1,0,-1) = (0.5,1,2), which
        // maps to world (12,1,-1).
        zone.MoveCamera(1, 0, -1);
        Near(new Vector3(12, 1, -1), cam.transform.position); // (0.5,1,2), inside
        zone.MoveCamera(5, 0, 0);
        Near(new Vector3(12, 1, -4), cam.transform.position); // x 5.5 clamped to 2
        Engine.SetScreen(2400, 1080); // 480 px wider than 16:9: Zone.x narrowed by 7.2 to 0
        Engine.RunFrame();
        // Narrowed to zero width, local x goes to 0, so world z becomes 0.
        Near(new Vector3(12, 1, 0), cam.transform.position);

        Engine.DrawGizmos();
        var g = Engine.GizmoRecords;
        // Two records: the full Zone in red, drawn in the zone's own transform where local right
        // maps to (10,0,-2), then the narrowed Zone in Color.yellow.
        Assert.Equal(2, g.Count);
        Assert.Equal(Color.red, g[0].color);
        Near(zone.Zone, g[0].to);
        Near(new Vector3(10, 0, -2), g[0].matrix.MultiplyPoint3x4(Vector3.right));
        Assert.Equal(new Color(1, 0.9215686f, 0.01568628f, 1), g[1].color);
        Near(new Vector3(4 - 7.2f, 2, 6), g[1].to);

        // Reset moves the zone onto the camera with the camera's rotation and unit scale, then
        // clears itself.
        cam.transform.eulerAngles = new Vector3(0, 30, 0);
        zone.Reset = true;
        Engine.RunFrame();
        Assert.False(zone.Reset);
        Near(cam.transform.position, zone.transform.position);
        Near(Vector3.one, zone.transform.localScale);
        Near(new Vector3(0, 30, 0), zone.transform.eulerAngles);
        // With Reset false again, the zone stays put after the camera moves away.
        cam.transform.position = new Vector3(0, 0, 0);
        Engine.RunFrame();
        Near(new Vector3(12, 1, 0), zone.transform.position);
    }

    [Fact]
    public void CamTestColoursTargetAndDrawsItsLinesThenRaisesOnDrawGizmos()
    {
        var target = Go("_followTarget", Vector3.zero);
        var mr = target.AddComponent<MeshRenderer>();
        target.transform.eulerAngles = new Vector3(0, 90, 0);
        var t = Go("cam", new Vector3(0, 3, -4)).AddComponent<CamTest>();
        // Checked before any frame: adding CamTest already found the object named _followTarget,
        // turned its material red and scaled it to 0.1.
        Assert.Equal(Color.red, mr.material.color);
        Near(Vector3.one * 0.1f, target.transform.localScale);
        t.SetCameraPosParam(2, 5);
        int raised = 0;
        t.onDrawGizmos += () => raised = Engine.GizmoRecords.Count;
        Engine.DrawGizmos();
        var g = Engine.GizmoRecords;
        // The event fires after CamTest's six gizmo lines are recorded.
        Assert.Equal(6, raised);
        // Target forward is +x: b = (2,0,0), c = (2,5,0); camera offset (0,3,-4) has length 5.
        Near(new Vector3(2, 5, 0), g[1].to);
        Assert.Equal(Color.red, g[2].color);
        Near(new Vector3(0, 0, -4), g[3].to);
        // The green line ends 5 units along the camera's forward from (0,3,-4), which is the
        // length of the camera offset.
        Assert.Equal(Color.green, g[5].color);
        Near(new Vector3(0, 3, 1), g[5].to);
    }

    [Fact]
    public void CameraDepthAndUIDepthSetDepthModeAndEveryActiveChildSortingOrder()
    {
        var cam = Go("cam", Vector3.zero).AddComponent<Camera>();
        // Starts at DepthNormals; CameraDepth sets Depth on the next frame.
        cam.depthTextureMode = DepthTextureMode.DepthNormals;
        cam.gameObject.AddComponent<CameraDepth>();
        var root = Go("ui", Vector3.zero);
        var rs = new List<Renderer> { root.AddComponent<MeshRenderer>() };
        var child = Go("a", Vector3.zero, root.transform);
        rs.Add(Go("b", Vector3.zero, child.transform).AddComponent<MeshRenderer>());
        var off = Go("off", Vector3.zero, root.transform);
        var hidden = off.AddComponent<MeshRenderer>();
        // The renderer of an inactive child keeps its default order 0.
        off.SetActive(false);
        // The order applies to the root's own renderer and to active descendants at any depth.
        root.AddComponent<UIDepth>().order = 7;
        Engine.RunFrame();
        Assert.Equal(DepthTextureMode.Depth, cam.depthTextureMode);
        Assert.All(rs, r => Assert.Equal(7, r.sortingOrder));
        Assert.Equal(0, hidden.sortingOrder);
    }

    [Fact]
    public void UITurnPagePlacesMaskFrontShadowAndBackFromCorner()
    {
        var page = Go("page", new Vector3(2, 0, 0));
        // Adding the component to an inactive object defers its startup until SetActive(true),
        // after every reference is assigned.
        page.SetActive(false);
        var turn = page.AddComponent<UITurnPage>();
        turn._Corner = Go("corner", new Vector3(5, -3, 0), page.transform).transform;
        turn._Back = new GameObject("back", typeof(RectTransform)).transform;
        turn._Front = Go("front", Vector3.zero).transform;
        turn._Shadow = Go("shadow", Vector3.zero).transform;
        turn._Mask = Go("mask", Vector3.zero).transform;
        turn._Back.position = new Vector3(1, 1, 1);
        page.SetActive(true);
        Engine.RunFrame();
        // Corner local (3,-3): atan2(3, 3) = 45 degrees, so the front turns 90.
        Near(new Vector3(3.5f, -1.5f, 0), turn._Mask.position);
        Near(new Vector3(0, 0, 45), turn._Mask.eulerAngles);
        // The front is placed on the corner itself.
        Near(new Vector3(5, -3, 0), turn._Front.position);
        Near(new Vector3(0, 0, 90), turn._Front.eulerAngles);
        Near(new Vector3(3.5f, -1.5f, 0), turn._Shadow.position);
        Near(new Vector3(0, 0, 315), turn._Shadow.eulerAngles);
        // The back is moved onto the page's position.
        Near(new Vector3(2, 0, 0), turn._Back.position);
    }

    [Fact]
    public void TitleBuildLaysOutCheckerboardOfNineHundredTiles()
    {
        var tile = new GameObject("tile");
        // The tile's linxing child carries the renderer whose colour is set.
        Go("linxing", Vector3.zero, tile.transform).AddComponent<MeshRenderer>();
        var parent = Go("map", new Vector3(1, 0, 0));
        var tb = new GameObject("builder").AddComponent<TitleBuild>();
        tb.parentObj = parent;
        tb.titleObj = tile;
        Engine.RunFrame();
        // 900 copies named h:<h>l:<l>; the samples show green where h + l is even and white where
        // it is odd.
        Assert.Equal(900, parent.transform.childCount);
        Color Col(string n) => parent.transform.Find(n + "/linxing").GetComponent<Renderer>().material.color;
        var green = new Color(100 / 255f, 224 / 255f, 2 / 255f, 1);
        Assert.Equal(green, Col("h:0l:0"));
        Assert.Equal(Color.white, Col("h:1l:0"));
        Assert.Equal(green, Col("h:1l:1"));
        // Position of h:1 l:0 under a parent at (1,0,0), which fixes the layout spacing.
        Near(new Vector3(0.248f, 0.1f, -0.402f), parent.transform.Find("h:1l:0").position);
    }

    [Fact]
    public void CubeMouseDownReportsTruncatedPosition()
    {
        var cube = Go("cube", new Vector3(2.7f, -1.6f, 0)).AddComponent<Cube>();
        // Without a FindPath delegate the message does nothing and logs nothing.
        Engine.SendMessage(cube.gameObject, "OnMouseDown");
        string got = null;
        cube.FindPath = (x, y) => got = x + "," + y;
        Engine.SendMessage(cube.gameObject, "OnMouseDown");
        // Coordinates are truncated toward zero: 2.7 gives 2 and -1.6 gives -1, not the floor -2.
        Assert.Equal("2,-1", got);
        Assert.Empty(Engine.Logs);
    }

    [Fact]
    public void AgentsForwardEachMessageOnlyWithSubscriberAndData()
    {
        var msgs = new (string, object)[]
        {
            ("OnCollisionEnter", new Collision()), ("OnCollisionStay", new Collision()), ("OnCollisionExit", new Collision()),
            ("OnTriggerEnter", Go("c", Vector3.zero).AddComponent<Collider>()), ("OnTriggerStay", Go("c", Vector3.zero).AddComponent<Collider>()),
            ("OnTriggerExit", Go("c", Vector3.zero).AddComponent<Collider>()), ("OnControllerColliderHit", "hit"),
            ("OnTriggerEnter2D", Go("c", Vector3.zero).AddComponent<Collider2D>()), ("OnBeginDrag", new PointerEventData()),
            ("OnDrag", new PointerEventData()), ("OnEndDrag", new PointerEventData()), ("OnDrop", new PointerEventData()),
        };
        var bare = Go("bare", Vector3.zero);
        bare.AddComponent<ColliderAgent>(); bare.AddComponent<ColliderAgent2D>(); bare.AddComponent<DragAgent>();
        // With no subscribers, every message is ignored without a log.
        foreach (var (m, a) in msgs) Engine.SendMessage(bare, m, a);
        Assert.Empty(Engine.Logs);

        var got = new List<object>();
        var go = Go("agent", Vector3.zero);
        var c = go.AddComponent<ColliderAgent>();
        c.onCollisionEnter += got.Add; c.onCollisionStay += got.Add; c.onCollisionExit += got.Add;
        c.onTriggerEnter += got.Add; c.onTriggerStay += got.Add; c.onTriggerExit += got.Add; c.onControllerColliderHit += got.Add;
        go.AddComponent<ColliderAgent2D>().onCollision2DEnter += got.Add;
        var d = go.AddComponent<DragAgent>();
        d.onBeginDragHandler += got.Add; d.onDragHandler += got.Add; d.onEndDragHandler += got.Add; d.onDropHandle += got.Add;
        // Subscribed but with null data: nothing is forwarded.
        foreach (var (m, a) in msgs) Engine.SendMessage(go, m, null);
        Assert.Empty(got);
        foreach (var (m, a) in msgs) Engine.SendMessage(go, m, a);
        // With data, each message forwards its argument once to its matching event, in sending
        // order.
        Assert.Equal(Array.ConvertAll(msgs, x => x.Item2), got);
    }

    [Fact]
    public void WayPathsBuildPointsAndOnlyShownPathsAreDrawn()
    {
        Vector3 a = new Vector3(1, 0, 0), b = new Vector3(0, 2, 0), c = new Vector3(0, 0, 3);
        var p = new WayPath();
        // A new path holds one segment from zero to zero, so it yields two points.
        Assert.Equal(new[] { Vector3.zero, Vector3.zero }, p.GetVectorArray());
        p.m_WayPath[0].End = a;
        // AddPoint appends a segment, giving zero, a, b once its end is set.
        p.AddPoint();
        p.m_WayPath[1].End = b;
        Assert.Equal(new[] { Vector3.zero, a, b }, p.GetVectorArray());
        p.SetPath(new List<Vector3> { a });
        // A single point gives a zero-length segment from a to a.
        Assert.Equal(new[] { a, a }, p.GetVectorArray());
        var hidden = new WayPath { Show = false };
        p.SetPath(new List<Vector3> { a, b, c });
        Assert.Equal(new[] { a, b, c }, p.GetVectorArray());
        Go("paths", Vector3.zero).AddComponent<ConnectedLinePointsObjects>().m_Paths.AddRange(new[] { hidden, p });
        Engine.DrawGizmos();
        // The hidden path draws nothing; p draws one line per segment, a to b and b to c.
        Assert.Equal(new[] { (a, b), (b, c) }, Engine.GizmoRecords.ConvertAll(r => (r.from, r.to)));
    }

    [Fact]
    public void ShadowMatrixProjectsOntoPlaneForDirectionalAndPointLight()
    {
        var up = new Vector3(0, 1, 0);
        // Directional (1,-1,0): (0,2,0) slides 2 along x onto y = 0.
        ShadowRenderer.LightDir = new Vector3(1, -1, 0);
        Near(new Vector3(2, 0, 0), ShadowRenderer.UpdateShadowMatrix(up, 0, 0).MultiplyPoint(new Vector3(0, 2, 0)));
        // Plane offset -1 with direction (1,-1,0) and type 0: (0,3,0) slides 2 along x onto y = 1.
        Near(new Vector3(2, 1, 0), ShadowRenderer.UpdateShadowMatrix(up, -1, new Vector3(1, -1, 0), 0).MultiplyPoint(new Vector3(0, 3, 0)));
        // Point light at (0,4,0): the ray through (1,2,0) meets y = 0 at (2,0,0).
        Near(new Vector3(2, 0, 0), ShadowRenderer.UpdateShadowMatrix(up, 0, new Vector3(0, 4, 0), 1).MultiplyPoint(new Vector3(1, 2, 0)));
    }

    [Fact]
    public void BoneScalerHoldsDeepBoneScales()
    {
        var dog = Go("dog", Vector3.zero);
        var head = Go("Bip001 Head", Vector3.zero, Go("Bip001 Spine", Vector3.zero, Go("Bip001", Vector3.zero, dog.transform).transform).transform).transform;
        var tail = Go("Tail1", Vector3.zero, dog.transform).transform;
        var s = dog.AddComponent<BoneScaler>();
        // Bones are found by name at any depth. A second add for the same bone keeps the first
        // value 2, and an unknown bone is logged.
        s.AddSacleBone("Bip001 Head", 2);
        s.AddSacleBone("Bip001 Head", 3);
        s.AddSacleBone("Wing", 3);
        Assert.Equal(new[] { "===>> dog bone not found:Wing" }, Engine.Logs);
        head.localScale = Vector3.one * 5; // as an animation would
        // Each frame puts the held scale back over whatever the animation set.
        Engine.RunFrame();
        Near(Vector3.one * 2, head.localScale);
        s.DelScaleBone("Bip001 Head");
        // Deleting a bone restores unit scale at once.
        Near(Vector3.one, head.localScale);
        s.AddSacleBone("Bip001 Head", 2);
        s.AddSacleBone("Tail1", 4);
        // Clear drops every held bone, so scales set by hand afterwards survive a frame.
        s.Clear();
        head.localScale = tail.localScale = Vector3.one * 5;
        Engine.RunFrame();
        Near(Vector3.one * 5, head.localScale);
        Near(Vector3.one * 5, tail.localScale);
    }

    [Fact]
    public void DontDestroyOnLoadKeepsObjectAndVideoFollowsVisibility()
    {
        var keep = new GameObject("keep");
        keep.AddComponent<DontDestroyOnLoad>();
        var other = new GameObject("other");
        var video = other.AddComponent<VideoPlayer>();
        other.AddComponent<VideoPlayerOptatime>();
        var bare = new GameObject("bare");
        bare.AddComponent<VideoPlayerOptatime>(); // no player of its own: it gets one
        // One frame lets both VideoPlayerOptatime components start.
        Engine.RunFrame();
        Engine.SendMessage(other, "OnBecameVisible");
        Assert.True(video.isPlaying);
        Engine.SendMessage(bare, "OnBecameVisible");
        Assert.True(bare.GetComponent<VideoPlayer>().isPlaying);
        Engine.SendMessage(other, "OnBecameInvisible");
        Assert.False(video.isPlaying);
        // LoadScene destroys everything except objects carrying DontDestroyOnLoad; Unity's ==
        // reports destroyed objects as null.
        Engine.LoadScene();
        Assert.True(keep != null);
        Assert.True(other == null);
    }

    [Fact]
    public void LocalizedLabelsFollowLanguageAndDestroyedOnesUnsubscribe()
    {
        LocalizationManager.SetLanguage("English");
        Text Label()
        {
            var g = new GameObject("label");
            var t = g.AddComponent<Text>();
            g.AddComponent<LocalizatioLanguage>().KeyString = "Loading";
            return t;
        }
        Text a = Label(), b = Label();
        // The labels get their text on the first frame.
        Engine.RunFrame();
        Assert.Equal("Loading...", a.text);
        LocalizationManager.SetLanguage("Chinese");
        // Live labels follow a language switch without waiting for a frame.
        Assert.Equal("加载中...", b.text);
        UnityEngine.Object.Destroy(a.gameObject);
        Engine.RunFrame();
        LocalizationManager.SetLanguage("English");
        Assert.Equal("Loading...", b.text);
        // The destroyed label left the subscription, so it keeps the Chinese text after the switch
        // back.
        Assert.Equal("加载中...", a.text);
    }

    [Fact]
    public void DevInfoReportsTimesAndNetwork()
    {
        string before = DateTime.Now.ToString("HH:mm");
        // Either reading is accepted in case the minute turns over during the call.
        Assert.Contains(DevInfo.GetLocalTime(), new[] { before, DateTime.Now.ToString("HH:mm") });
        // Time to midnight with the seconds dropped, taken just before and after the call.
        string Left() { var n = DateTime.Now; var l = n.Date.AddDays(1) - n; return $"{l.Hours:D2}:{l.Minutes:D2}"; }
        string first = Left(), next = DevInfo.GetNextDayLocalTime();
        Assert.Contains(next, new[] { first, Left() });
        // GetNextDayLocalTime also logs its result as the first log line.
        Assert.Equal(next, Engine.Logs[0]);
        // The default reachability maps to WIFI, carrier data to 3G_4G, and no network to
        // unavailable.
        Assert.Equal(DevInfo.NetWorkType.NETWORK_WIFI, DevInfo.GetNetWorkType());
        Engine.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        Assert.Equal(DevInfo.NetWorkType.NetWork_3G_4G, DevInfo.GetNetWorkType());
        Engine.internetReachability = NetworkReachability.NotReachable;
        Assert.Equal(DevInfo.NetWorkType.NETWORK_UNAVAILABLE, DevInfo.GetNetWorkType());
    }
}
