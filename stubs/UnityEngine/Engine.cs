// Stand-in only: plays the Unity engine's part (scene, player loop, messages, player settings) for the game and its tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public struct Drawing
        {
            public string kind;          // "Line", "WireCube" (from = centre, to = size), "Button", "Label"
            public Vector3 from, to;
            public Color color;
            public Matrix4x4 matrix;
            public Rect rect;
            public string text;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<string> clicks = new List<string>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static string dataPath, persistentDataPath, streamingAssetsPath;
        internal static RuntimePlatform platform;
        internal static int screenWidth, screenHeight;

        public static readonly List<string> Logs = new List<string>();
        public static readonly List<Drawing> GizmoRecords = new List<Drawing>();
        public static readonly List<Drawing> GuiRecords = new List<Drawing>();
        public static bool QuitRequested;
        public static NetworkReachability internetReachability { get; set; }
        // Raised every frame after Update (the tween stand-in advances here); Reset keeps it.
        public static event Action Ticked;

        static Engine() { Reset(); }

        public static void Reset()
        {
            foreach (var g in AllObjects())
                if (g.transform.parent == null) g.DestroyTree();
            objects.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            clicks.Clear();
            Logs.Clear();
            GizmoRecords.Clear();
            GuiRecords.Clear();
            SceneManager.sceneLoadedHandlers = null;
            Time.deltaTime = 0;
            Time.frameCount = 0;
            QuitRequested = false;
            // These fixed defaults take the place of values Unity reads from the device and the
            // install: screen size, platform, reachability and data paths.
            SetScreen(1920, 1080);
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            string root = Path.Combine(Path.GetTempPath(), "UnityStandInPlayer");
            SetPlayer(RuntimePlatform.LinuxPlayer, Path.Combine(root, "Game_Data"), Path.Combine(root, "persistent"), Path.Combine(root, "Game_Data", "StreamingAssets"));
        }

        public static void SetPlayer(RuntimePlatform platform, string dataPath, string persistentDataPath, string streamingAssetsPath)
        {
            Engine.platform = platform;
            Engine.dataPath = dataPath;
            Engine.persistentDataPath = persistentDataPath;
            Engine.streamingAssetsPath = streamingAssetsPath;
            PlayerPrefs.values = null;
        }

        public static void SetScreen(int width, int height)
        {
            screenWidth = width;
            screenHeight = height;
        }

        internal static GameObject[] AllObjects() { return objects.ToArray(); }

        static List<MonoBehaviour> Behaviours(bool liveOnly)
        {
            var list = new List<MonoBehaviour>();
            foreach (var g in AllObjects())
                if (g.activeInHierarchy)
                    foreach (var c in g.components)
                        if (c is MonoBehaviour b && (!liveOnly || Live(b))) list.Add(b);
            return list;
        }

        static bool Live(MonoBehaviour b) { return !b.destroyed && b.onEnabled && b.gameObject.activeInHierarchy; }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) RunFrame();
        }

        public static void RunFrame()
        {
            Time.frameCount++;
            // This stub uses a fixed 0.02 every frame, whereas Unity measures the real elapsed
            // time.
            Time.deltaTime = 0.02f;
            var live = Behaviours(true);
            foreach (var b in live)
                if (!b.started && Live(b)) { b.started = true; Send(b, "Start"); }
            foreach (var b in live)
                if (Live(b)) Send(b, "Update");
            Ticked?.Invoke();
            RunCoroutines(false);
            foreach (var b in live)
                if (Live(b)) Send(b, "LateUpdate");
            RunCoroutines(true);
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in list) Object.DestroyImmediate(o);
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.done = true;
                else if (co.Ready(endOfFrame)) co.Step();
                if (co.done) coroutines.Remove(co);
            }
        }

        // Calls the named message (private allowed, declared on the class or a base) with no argument or with arg.
        internal static void Send(MonoBehaviour b, string message, object arg = null)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var m))
            {
                for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == message && mi.GetParameters().Length <= 1) { m = mi; break; }
                messages[key] = m;
            }
            if (m == null) return;
            try { m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        /// <summary>
        /// With its default options, Unity's GameObject.SendMessage logs an error when no behaviour
        /// has the method, but this stub then does nothing.
        /// </summary>
        public static void SendMessage(GameObject go, string message, object arg = null)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed) Send(b, message, arg);
        }

        public static void DrawGizmos()
        {
            GizmoRecords.Clear();
            foreach (var b in Behaviours(false))
            {
                Gizmos.color = Color.white;
                Gizmos.matrix = Matrix4x4.identity;
                Send(b, "OnDrawGizmos");
            }
        }

        public static void RunGUI()
        {
            GuiRecords.Clear();
            foreach (var b in Behaviours(true)) Send(b, "OnGUI");
        }

        public static void ClickButton(string text) { clicks.Add(text); }

        public static void LoadScene()
        {
            foreach (var g in AllObjects())
                if (g.transform.parent == null && !g.keep) g.DestroyTree();
            // Handlers here always get a default Scene and no scene content is loaded, unlike
            // Unity's sceneLoaded, which passes the loaded scene.
            SceneManager.sceneLoadedHandlers?.Invoke(new Scene(), LoadSceneMode.Single);
        }
    }
}
