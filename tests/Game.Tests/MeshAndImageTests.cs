/*
 * Exercises the game's mesh combiners, the vertex-to-UV components and the screenshot manager
 * against the test engine, checking their results pixel by pixel or vertex by vertex. Each test
 * resets the engine and gives the player a per-instance data path under the temporary folder.
 * Screenshots land beside that data path in a Screenshots folder. Helpers build transform trees,
 * three-vertex skinned meshes with blend shapes, a tagged main camera and 1x1 textures. Queued
 * reads the engine's pending-destroy list through reflection, so tests can check which temporaries
 * a component releases. Png decodes the written files so stored pixels can be compared. RunFrame
 * is called wherever a result waits on Start or on deferred destruction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using LuaFramework;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MeshAndImageTests
{
    /// <summary>
    /// Bg is the camera colour, Black is what an unrendered screen pixel reads as, and Red is the
    /// logo.
    /// </summary>
    static readonly Color32 Bg = new Color32(200, 100, 50, 255), Black = new Color32(0, 0, 0, 255), Red = new Color32(255, 0, 0, 255);
    readonly string dir = Path.Combine(Path.GetTempPath(), "MeshAndImageTests" + Guid.NewGuid().ToString("N"));

    public MeshAndImageTests()
    {
        Engine.Reset();
        // Screenshot paths are built from the first path, "Data", followed by /../Screenshots.
        Engine.SetPlayer(RuntimePlatform.LinuxPlayer, Path.Combine(dir, "Data"), Path.Combine(dir, "P"), Path.Combine(dir, "S"));
    }

    static Transform Go(string name, Transform parent = null, params Type[] comps)
    {
        var t = new GameObject(name, comps).transform;
        // The implicit bool conversion of Object treats a null parent as false. Passing false to
        // SetParent keeps the local pose, so the child sits at the parent's origin.
        if (parent) t.SetParent(parent, false);
        return t;
    }

    static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }
    /// <summary>
    /// Gives one blend-shape delta set that moves all three vertices by the same amount.
    /// </summary>
    static Vector3[] D(float x, float y, float z) { return new[] { V(x, y, z), V(x, y, z), V(x, y, z) }; }
    /// <summary>
    /// Bind poses differ only in the x translation at m[0,3], which is how tests tell them apart.
    /// </summary>
    static Matrix4x4 Pose(float x) { var m = Matrix4x4.identity; m[0, 3] = x; return m; }

    // Three vertices (1,2,z) (4,5,z) (7,8,z) on bones 0,1,0, one triangle submesh, one blend shape per delta set.
    static Mesh Tri(float z, params Vector3[][] shapes)
    {
        // The empty normal, tangent and uv arrays give the mesh those channels filled with zeros.
        var m = new Mesh { vertices = new[] { V(1, 2, z), V(4, 5, z), V(7, 8, z) }, normals = new Vector3[3], tangents = new Vector4[3], uv = new Vector2[3] };
        // Only vertex 1 is weighted to bone 1; vertices 0 and 2 stay on bone 0.
        m.boneWeights = new[] { new BoneWeight(), new BoneWeight { boneIndex0 = 1 }, new BoneWeight() };
        m.SetTriangles(new[] { 0, 1, 2 }, 0);
        // Frames get weight 100 and names s0, s1 and so on, in order of addition.
        foreach (var s in shapes) m.AddBlendShapeFrame("s" + m.blendShapeCount, 100, s, null, null);
        return m;
    }

    // What Destroy has queued for the end of this frame (the engine stand-in's queue).
    static UnityEngine.Object[] Queued()
    {
        // ToArray copies the list, so the snapshot does not change when a later frame empties the
        // queue.
        return ((List<UnityEngine.Object>)typeof(Engine).GetField("pendingDestroy", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).ToArray();
    }

    static Camera MainCam(Color32 bg)
    {
        var cam = Go("Cam", null, typeof(Camera)).GetComponent<Camera>();
        // The tag lets code that looks up the main camera find this one.
        cam.tag = "MainCamera";
        cam.backgroundColor = bg;
        return cam;
    }

    static Texture2D Tex(Color32 c)
    {
        var t = new Texture2D(1, 1, TextureFormat.RGBA32, false);
        t.SetPixel(0, 0, c);
        return t;
    }

    // Minimal PNG reader for the encoder's output (8-bit RGB/RGBA, filter 0): pixels with the top row first.
    static Color32[] Png(string path, out int w, out int h)
    {
        byte[] b = File.ReadAllBytes(path);
        // Reads a big-endian 32-bit integer, as PNG stores chunk lengths and IHDR sizes.
        Func<int, int> be = i => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, b.Take(4));
        // Width and height sit after the 8-byte signature, the 4-byte length and the IHDR type, at
        // offsets 16 and 20.
        w = be(16); h = be(20);
        // Colour type 6 means RGBA, and anything else is read as RGB. Each row carries one leading
        // filter byte, so a 4-pixel RGBA row is 17 bytes.
        int ch = b[25] == 6 ? 4 : 3, s = w * ch + 1;
        var idat = new MemoryStream();
        // Each chunk is its data plus 12 bytes of length, type and CRC, and the loop starts after
        // the 8-byte signature.
        for (int i = 8; i < b.Length; i += be(i) + 12)
            if (b[i + 4] == 'I' && b[i + 5] == 'D') idat.Write(b, i + 8, be(i));
        idat.Position = 0;
        var raw = new MemoryStream();
        new ZLibStream(idat, CompressionMode.Decompress).CopyTo(raw);
        byte[] r = raw.ToArray();
        var px = new Color32[w * h];
        for (int i = 0; i < px.Length; i++)
        {
            // The offset is row * stride + 1 filter byte + column * channels. For example, pixel 5
            // of a 4-wide RGBA image is at 17 + 1 + 4 = 22. Filter type 0 means the bytes are
            // taken as stored.
            int o = i / w * s + 1 + i % w * ch;
            px[i] = new Color32(r[o], r[o + 1], r[o + 2], ch == 4 ? r[o + 3] : (byte)255);
        }
        return px;
    }

    [Fact]
    public void SkinnedMeshCombineBakesChosenShapeUsesBodyBindPosesAndClears()
    {
        var role = Go("Role", null, typeof(SkinnedMeshCombine));
        var smc = role.GetComponent<SkinnedMeshCombine>();
        // The body's bones are b0 and b1, with bind poses translated by 10 and 11.
        Transform root = Go("Root", role), b0 = Go("B0", root), b1 = Go("B1", root);
        var body = Go("Body", role, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
        body.bones = new[] { b0, b1 };
        body.sharedMesh = new Mesh { bindposes = new[] { Pose(10), Pose(11) } };
        var part = Go("Part", null, typeof(SkinnedMeshRenderer));
        var smr = part.GetComponent<SkinnedMeshRenderer>();
        // The part's bones are separate transforms whose names match the body's, listed in reverse
        // order.
        smr.bones = new[] { Go("B1", part), Go("B0", part) };
        var mesh = Tri(3, new[] { V(1, 0, 0), V(0, 1, 0), V(0, 0, 1) });
        // The combiner must not use these poses of 99; the body's poses replace them.
        mesh.bindposes = new[] { Pose(99), Pose(99) };
        // Submesh 1 is two line indices, so the combined mesh has to keep each submesh's topology.
        mesh.SetIndices(new[] { 0, 1 }, MeshTopology.Lines, 1);
        smr.sharedMesh = mesh;
        Material ma = new Material(), mb = new Material();
        smr.sharedMaterials = new[] { ma, mb };

        // The last array picks blend shape 0 of the part to bake into the vertices.
        smc.CombineParts(root, body.transform, new[] { part }, new[] { 0 });
        Mesh built = Assert.Single(Queued().OfType<Mesh>()); // the part's copy, once combined
        Assert.True(built != mesh && built != smc.SkinnedAvatarRenderer.sharedMesh);
        Engine.RunFrame(); // VertToUV.Start: x,y into uv2, z into uv3

        var avatar = smc.SkinnedAvatarRenderer;
        Mesh m = avatar.sharedMesh;
        // One instance per part submesh, each appending all three vertices (shape deltas added).
        Assert.Equal(new[] { V(2, 2, 3), V(4, 6, 3), V(7, 8, 4), V(2, 2, 3), V(4, 6, 3), V(7, 8, 4) }, m.vertices);
        // Submesh 0 keeps 0,1,2 from the first instance, and submesh 1's line indices 0,1 are
        // offset by three vertices to 3,4.
        Assert.Equal(new[] { 0, 1, 2 }, m.GetTriangles(0));
        Assert.Equal(new[] { 3, 4 }, m.GetIndices(1));
        Assert.Equal(MeshTopology.Lines, m.GetTopology(1));
        // Part bones B1,B0 take the body's poses 11,10; the second instance's bone indices move by 2.
        Assert.Equal(new float[] { 11, 10, 11, 10 }, m.bindposes.Select(p => p[0, 3]));
        Assert.Equal(new[] { 0, 1, 0, 2, 3, 2 }, m.boneWeights.Select(w => w.boneIndex0));
        Assert.Equal(new[] { b1, b0, b1, b0 }, avatar.bones);
        Assert.Equal(new[] { ma, mb }, avatar.sharedMaterials);
        // uv2 holds x and y of vertex 1, which is (4,6) after the delta. uv3 holds (z, 0), giving
        // (4,0) for vertex 2, whose z was raised to 4.
        Assert.Equal(new Vector2(4, 6), m.uv2[1]);
        Assert.Equal(new Vector2(4, 0), m.uv3[2]);

        smc.ClearParts();
        // A frame is needed for the queued mesh and the VertToUV component to be destroyed.
        Engine.RunFrame();
        Assert.Empty(avatar.bones);
        Assert.Empty(avatar.materials);
        Assert.Null(avatar.sharedMesh);
        Assert.Null(avatar.GetComponent<VertToUV>());

        // Z has no namesake under the body root, but b0 still matches.
        smr.bones = new[] { Go("Z", part), b0 };
        mesh.normals = null; mesh.tangents = null; mesh.uv = null; // a part mesh without these channels
        // With no shape indices, nothing is baked and the vertices stay unchanged. The two
        // submeshes still give two instances of three vertices.
        smc.CombineParts(root, body.transform, new[] { part }, new int[0]);
        Assert.Equal(6, avatar.sharedMesh.vertexCount);
        Assert.Contains(Engine.Logs, l => l.Contains("Part bone not found， Z, body = Root"));
        // With the part lacking normals, tangents and uv, the avatar this time carries a SkinVert.
        Assert.NotNull(avatar.GetComponent<SkinVert>());
    }

    [Fact]
    public void RoleSkinnedMeshCombineAttachesHeadAndHairBakesWeightedShapesAndClears()
    {
        var role = Go("Role");
        // The head bone is found by this name, and attach nodes are created under it.
        Transform root = Go("Root", role), head = Go("Bip001 Head", root), b0 = Go("B0", root);
        var rsc = role.gameObject.AddComponent<RoleSkinnedMeshCombine>();
        var headPart = Go("HeadPart", null, typeof(Animator));
        // CullCompletely is set so the test can see the combiner switch the head animator to
        // AlwaysAnimate.
        headPart.GetComponent<Animator>().cullingMode = AnimatorCullingMode.CullCompletely;
        var face = Go("Face", headPart, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
        face.bones = new[] { b0 };
        // The face has two shapes: +1 on x and +5 on z for every vertex.
        face.sharedMesh = Tri(0, D(1, 0, 0), D(0, 0, 5));
        face.sharedMesh.normals = null; face.sharedMesh.tangents = null; face.sharedMesh.uv = null; // baked without them
        face.SetBlendShapeWeight(0, 30); // shape 0 is baked at full strength, shape 1 (weight 0) not at all
        var hair = Go("Hair", null, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
        hair.bones = new[] { head };
        hair.sharedMesh = Tri(1);
        Material mf = new Material(), mh = new Material();
        face.sharedMaterials = new[] { mf };
        hair.sharedMaterials = new[] { mh };
        var parts = new[] { headPart, hair.transform };

        // With false, the hair gets its own node under the head as well as being merged.
        rsc.CombineParts(parts, false);
        Transform node = head.Find("AttachNodeHead");
        Assert.Same(node.gameObject, rsc.HeadAnimator.gameObject);
        Assert.Equal(AnimatorCullingMode.AlwaysAnimate, rsc.HeadAnimator.cullingMode);
        Assert.Equal(-1, node.forward.y, 4); // 90 degrees about X turns (0,0,1) to (0,-1,0)
        Assert.NotNull(head.Find("AttachNodeHair"));
        Mesh m = rsc.SkinnedAvatarRenderer.sharedMesh;
        // Face vertices get only shape 0, giving (1,2,0) + (1,0,0) = (2,2,0), with z untouched by
        // shape 1. The hair follows unchanged at z = 1.
        Assert.Equal(new[] { V(2, 2, 0), V(5, 5, 0), V(8, 8, 0), V(1, 2, 1), V(4, 5, 1), V(7, 8, 1) }, m.vertices);
        Assert.Equal(2, m.subMeshCount);
        Assert.Equal(new[] { b0, head }, rsc.SkinnedAvatarRenderer.bones);
        Assert.Equal(new[] { mf, mh }, rsc.SkinnedAvatarRenderer.sharedMaterials);
        Engine.RunFrame();
        // After a frame, no skinned renderers remain under the node once their meshes are merged
        // into the avatar.
        Assert.Empty(node.GetComponentsInChildren<SkinnedMeshRenderer>());

        rsc.CombineParts(parts, true);
        Engine.RunFrame();
        // Recombining destroys the old node at frame end, and the == operator of
        // UnityEngine.Object reports a destroyed object as null.
        Assert.True(node == null);
        Assert.Equal("AttachNodeHead", head.GetChild(0).name);
        Assert.Equal(1, head.childCount); // skinned hair: no hair node

        rsc.ClearParts();
        Assert.Null(rsc.SkinnedAvatarRenderer.sharedMesh);
        Assert.Empty(rsc.SkinnedAvatarRenderer.bones);
    }

    [Fact]
    public void SkinVertCopiesMeshFilterVerticesIntoUv2AndUv3()
    {
        Mesh mesh = Tri(3);
        var go = new GameObject("M", typeof(MeshFilter));
        go.GetComponent<MeshFilter>().sharedMesh = mesh;
        go.AddComponent<SkinVert>();
        Engine.RunFrame();
        Assert.Equal(new[] { new Vector2(1, 2), new Vector2(4, 5), new Vector2(7, 8) }, mesh.uv2);
        Assert.Equal(Enumerable.Repeat(new Vector2(3, 0), 3), mesh.uv3);
    }

    [Fact]
    public void CaptureScreenshotAndCaptureCameraReadWhatTheCameraRendered()
    {
        Engine.SetScreen(4, 2);
        Camera cam = MainCam(Bg);
        cam.rect = new Rect(0, 0, 0.5f, 0.5f); // renders pixels (0,0) and (1,0) only
        var shots = new GameObject("M").AddComponent<ScreenShotManager>();
        var preview = new GameObject("P").AddComponent<RawImage>();

        string path = shots.CaptureScreenshot("a.png", preview);
        // The path joins the data path and the Screenshots folder without normalising the "..".
        Assert.Equal(Path.Combine(dir, "Data") + "/../Screenshots/a.png", path);
        Color32[] px = Png(path, out int w, out int h);
        Assert.Equal((4, 2), (w, h));
        // The camera covered the bottom-left pixels (0,0) and (1,0), which the PNG stores in its
        // second row, at indices 4 and 5.
        Assert.Equal(new[] { Black, Black, Black, Black, Bg, Bg, Black, Black }, px); // top row first
        // The preview shows the full 4-wide capture.
        Assert.Equal(4, preview.texture.width);
        shots.CaptureScreenshot("b.png"); // no preview: the capture is not kept
        Assert.Single(Queued().OfType<Texture2D>());

        cam.rect = new Rect(0, 0, 0.5f, 1);
        // The read rect covers screen columns 1..2 and rows 0..1. Column 1 lies inside the
        // half-width viewport and column 2 does not. GetPixels32 lists the bottom row first,
        // giving Bg, Black, Bg, Black.
        Texture2D t = shots.CaptureCamera(cam, new Rect(1, 0, 2, 2));
        Assert.Equal(new[] { Bg, Black, Bg, Black }, t.GetPixels32());
    }

    [Fact]
    public void LogoAndQRCodeAreBlendedIntoTheCornersOf1920x1080AndSaved()
    {
        Engine.SetScreen(4, 2);
        MainCam(Bg);
        var shots = new GameObject("M").AddComponent<ScreenShotManager>();
        var preview = new GameObject("P").AddComponent<RawImage>();
        // The QR pixel is blue at alpha 128, so its blend over Bg can be checked.
        Texture2D logo = Tex(Red), qr = Tex(new Color32(0, 0, 255, 128));

        shots.CaptureScreenshotWithLogoAndQRCode(logo, qr, preview);
        Assert.Equal(3, Queued().OfType<Texture2D>().Count()); // the capture, its scaled copy and the overlay between
        // Saving writes the composed image and returns its file path.
        Color32[] px = Png(shots.SaveTextureWithLogoAndQRCode(), out int w, out int h);
        // The composed image is 1920x1080 whatever the 4x2 screen size.
        Assert.Equal((1920, 1080), (w, h));
        // The 1x1 logo lands on exactly one pixel; its neighbours to the left and below still show
        // Bg.
        Assert.Equal(Red, px[10 * 1920 + 10]); // 10 px in from the left and the top
        Assert.Equal(Bg, px[10 * 1920 + 9]);
        Assert.Equal(Bg, px[11 * 1920 + 10]);
        // 10 px in from the right and the bottom, a = 128/255 over (200,100,50): 200*127/255 = 99.6, 49.8, 128 + 24.9
        Assert.Equal(new Color32(100, 50, 153, 255), px[1069 * 1920 + 1909]);

        Texture first = preview.texture;
        Texture2D supplied = Tex(Bg);
        shots.CaptureTextureWithLogoAndQRCode(logo, qr, preview, supplied);
        // Texture y counts from the bottom, so y = 1069 is the PNG's row 10, the same logo pixel.
        Assert.Equal(Red, (Color32)((Texture2D)preview.texture).GetPixel(10, 1069));
        // The scaled copy, the overlay between and the first composed image go; the supplied texture stays.
        Assert.Equal(6, Queued().OfType<Texture2D>().Count());
        Assert.Contains(first, Queued());
        Assert.DoesNotContain(supplied, Queued());
    }

    [Fact]
    public void ScaleTextureSamplesTexelCentresBilinearlyWithRepeatWrap()
    {
        // Texel 0 is left black and texel 1 is set, so each output column shows which texels were
        // mixed.
        var src = new Texture2D(2, 1, TextureFormat.RGB24, false);
        src.SetPixel(1, 0, new Color32(200, 100, 40, 255));
        Texture2D r = new GameObject("M").AddComponent<ScreenShotManager>().ScaleTexture(src, 4, 2);
        // u = col/4 lands at texel x = 2u - 0.5: -0.5 (last and first 50/50), 0, 0.5, 1.
        var half = new Color32(100, 50, 20, 255);
        Assert.Equal(new[] { half, Black, half, new Color32(200, 100, 40, 255) }, r.GetPixels32().Take(4));
        // Scaling 2x1 to 4x2 repeats the single source row in both output rows.
        Assert.Equal(2, r.height);
    }

    [Fact]
    public void SaveTextureWritesThePngAndCallsLuaWithItsPath()
    {
        LuaState lua = new GameObject("Lua").AddComponent<LuaManager>().lua;
        lua.DoString("function saved(p) savedPath = p end");
        // The callback receives the saved path.
        string path = new GameObject("M").AddComponent<ScreenShotManager>().SaveTexture(Tex(Bg), lua.GetFunction("saved"));
        // The path is compared inside Lua to check that the callback got the same string
        // SaveTexture returned.
        lua["expected"] = path;
        lua.DoString("assert(savedPath == expected)");
        Assert.Equal(new[] { Bg }, Png(path, out _, out _));
    }

    [Fact]
    public void UICaptureReadsTheRangeAtCanvasScaleIntoTheRawImage()
    {
        Engine.SetScreen(4, 4);
        Color32 p = new Color32(10, 20, 30, 255), q = new Color32(40, 50, 60, 255);
        Camera cam = MainCam(p);
        // The first render fills all 4x4 screen pixels with p.
        cam.Render();
        cam.rect = new Rect(0.5f, 0, 0.5f, 0.5f);
        cam.backgroundColor = q;
        cam.Render(); // screen x 2..3, y 0..1 now q
        var ui = new GameObject("UI", typeof(RectTransform));
        var uc = ui.AddComponent<UICapture>();
        uc.canvas = ui.AddComponent<Canvas>();
        uc.canvas.scaleFactor = 1.5f;
        uc.range = (RectTransform)ui.transform;
        // The range is 2x1 around its position at (1,2).
        uc.range.sizeDelta = new Vector2(2, 1);
        uc.range.position = V(1, 2, 0);
        uc.img = new GameObject("Img").AddComponent<RawImage>();
        bool called = false;
        uc.CallBack = () => called = true;

        // Setting capture only arms the component; the next frame reads the screen.
        uc.capture = true;
        Engine.RunFrame();
        // 2x1 at scale 1.5 gives 3x2 (Convert.ToInt32(1.5) = 2); top-left (1,2): columns 1..3, rows 0..1.
        Assert.Equal(new[] { p, q, q, p, q, q }, ((Texture2D)uc.img.texture).GetPixels32());
        // After the read, the callback has run and the image object is active.
        Assert.True(called && uc.img.gameObject.activeSelf);
    }
}
