using System;
using System.Collections.Generic;
using System.IO;
using com.ixrinia.plugin.res.callback;
using com.ixrinia.plugin.res.loader.bundle;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace com.ixrinia.plugin.res
{
    /// <summary>
    /// Tick-driven asynchronous loader. A request is served by the Tick of a later frame; each Tick
    /// serves up to ResDefine.ForceDefaultLoadCount asset requests, higher priority first, and
    /// ResDefine.FrameSceneLoadCount scenes. Loading works before Init; Init starts CleanupTask.
    /// </summary>
    public class ResourceManager
    {
        internal class Request
        {
            public int id;
            public int priority;
            public int frame;
            public IResConfig[] configs;
        }

        internal class SceneRequest
        {
            public string name;
            public IResConfig config;
            public LoadSceneMode mode;
            public AsyncOperation operation;
        }

        public static ResourceManager Singleton { get; } = new ResourceManager();

        public static global::ixrinia.ldj.sdk.AssetBundlerLoader m_AssetBundleLoader;

        // Set by LuaFramework.ResourceManager; loads ask GetResConfig only, one path at a time (arrays too).
        public Func<int, string> IdToPath;
        public Func<int[], string[]> IdToPathArray;
        public Func<string, IResConfig> GetResConfig;
        public Func<string[], IResConfig[]> GetResConfigArray;

        internal List<Request> m_Queue = new List<Request>();
        internal List<SceneRequest> m_SceneQueue = new List<SceneRequest>();
        private Dictionary<int, Action<object[]>> m_CallBacks = new Dictionary<int, Action<object[]>>();
        private ResourceCallback.DelegateSceneLoadedCallback m_SceneLoadedCallBack;
        private int m_LastId;
        private bool m_Inited;

        /// <summary>
        /// Starts CleanupTask with the limits ResouceManagerConfig's static constructor writes into it.
        /// </summary>
        public void Init(bool preLoadAssets)
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::ixrinia.ResouceManager.ResouceManagerConfig).TypeHandle);
            m_Inited = true;
        }

        public int LoadResourceAsync(string path, Type type, int priority)
        {
            return Queue(new string[] { path }, type, priority);
        }

        public int LoadResourceAsync(string path, int priority)
        {
            return Queue(new string[] { path }, IResConfig.DefaultLoadType, priority);
        }

        public int LoadResourceAsync(string path, Type type)
        {
            return Queue(new string[] { path }, type, 0);
        }

        public int LoadResourceAsync(string path)
        {
            return Queue(new string[] { path }, IResConfig.DefaultLoadType, 0);
        }

        public int LoadResourceAsync(string[] paths, Type type)
        {
            return Queue(paths, type, 0);
        }

        public int LoadResourceAsync(string[] paths)
        {
            return Queue(paths, IResConfig.DefaultLoadType, 0);
        }

        /// <summary>
        /// Returns -1 when GetResConfig does not know one of the paths, else the request's id. The
        /// request goes after those of the same or a higher priority.
        /// </summary>
        private int Queue(string[] paths, Type type, int priority)
        {
            Request request = new Request();
            request.priority = priority;
            request.frame = Time.frameCount;
            request.configs = new IResConfig[paths.Length];
            for (int i = 0; i < paths.Length; i++)
            {
                request.configs[i] = GetResConfig(paths[i]);
                if (request.configs[i] == null)
                {
                    return -1;
                }
                request.configs[i].LoadType = type;
            }
            request.id = ++m_LastId;
            int at = m_Queue.FindIndex(r => r.priority < priority);
            m_Queue.Insert(at < 0 ? m_Queue.Count : at, request);
            return request.id;
        }

        public void RegisterCallBack(int resID, ResourceCallback.DelegateResourceCallBack callBack)
        {
            m_CallBacks[resID] = objs => callBack(resID, objs[0]);
        }

        public void RegisterArrayCallBack(int resID, ResourceCallback.DelegateResourceArrayCallBack callBack)
        {
            m_CallBacks[resID] = objs => callBack(resID, objs);
        }

        /// <summary>
        /// The scene is named by the file name of its path; an unknown path is reported as Error.
        /// </summary>
        public void LoadSceneAsync(string path, LoadSceneMode mode)
        {
            SceneRequest scene = new SceneRequest();
            scene.name = Path.GetFileNameWithoutExtension(path);
            scene.config = GetResConfig(path);
            scene.mode = mode;
            m_SceneQueue.Add(scene);
        }

        public void RegisterSceneLoadedCallBack(ResourceCallback.DelegateSceneLoadedCallback callBack)
        {
            m_SceneLoadedCallBack = callBack;
        }

        public void Tick(uint elapsedMs)
        {
            int served = 0;
            for (int i = 0; i < m_Queue.Count && served < ResDefine.ForceDefaultLoadCount; )
            {
                Request request = m_Queue[i];
                if (request.frame == Time.frameCount)
                {
                    i++;
                    continue;
                }
                m_Queue.RemoveAt(i);
                served++;
                object[] objs = Array.ConvertAll(request.configs, Load);
                Action<object[]> callBack;
                if (m_CallBacks.Remove(request.id, out callBack))
                {
                    callBack(objs);
                }
            }

            // A scene reports Progress from the Tick that starts it until a Tick finds it done.
            for (int n = 0; n < ResDefine.FrameSceneLoadCount && m_SceneQueue.Count > 0; n++)
            {
                SceneRequest scene = m_SceneQueue[0];
                if (scene.config == null || scene.operation != null && scene.operation.isDone)
                {
                    m_SceneQueue.RemoveAt(0);
                    SceneLoaded(scene.name, scene.config == null ? ResourceCallback.LoadSceneState.Error : ResourceCallback.LoadSceneState.Finished, 1f, scene.config == null ? 1 : 0);
                    continue;
                }
                if (scene.operation == null)
                {
                    LoadBundles(((BundleResConfig)scene.config).BundleNameArray);
                    scene.operation = SceneManager.LoadSceneAsync(scene.name, scene.mode);
                }
                SceneLoaded(scene.name, ResourceCallback.LoadSceneState.Progress, scene.operation.progress, 0);
                break;
            }

            if (m_Inited)
            {
                CleanupTask.Tick(elapsedMs);
            }
        }

        private void SceneLoaded(string name, ResourceCallback.LoadSceneState state, float progress, int errorCode)
        {
            if (m_SceneLoadedCallBack != null)
            {
                m_SceneLoadedCallBack(name, state, progress, errorCode);
            }
        }

        /// <summary>
        /// The asset's own bundle comes first in its config, so the bundles are loaded last to first.
        /// </summary>
        private void LoadBundles(string[] bundles)
        {
            for (int i = bundles.Length - 1; i >= 0; i--)
            {
                if (!BundlePool.ContainBundleData(bundles[i]))
                {
                    BundlePool.AddBundleData(bundles[i], new BundleData(bundles[i], m_AssetBundleLoader.LoadBundle(bundles[i])));
                }
            }
        }

        /// <summary>
        /// Loads the asset as its config's LoadType and records it with every bundle it needed.
        /// </summary>
        private object Load(IResConfig config)
        {
            string[] bundles = ((BundleResConfig)config).BundleNameArray;
            LoadBundles(bundles);
            UnityEngine.Object asset = BundlePool.GetBundleData(bundles[0]).m_Bundle.LoadAsset(config.AssetPath, config.LoadType);
            foreach (string bundle in bundles)
            {
                BundlePool.GetBundleData(bundle).AddAsset(asset);
            }
            return asset;
        }

        /// <summary>
        /// Collects garbage, so assets no caller holds are gone, then lets BundlePool unload every
        /// bundle none of whose assets is left.
        /// </summary>
        public void ForceMemClean()
        {
            GC.Collect();
            BundlePool.ClearUnuseAsset();
        }
    }
}
