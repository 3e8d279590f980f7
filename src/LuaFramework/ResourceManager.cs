/*
 * Connects the game's Lua side to a plugin resource manager that loads assets from bundles. Setup
 * happens in the first Update, which Awake calls directly: it creates the bundle loader, gives it
 * and this class's lookup delegates to the plugin singleton, initialises the plugin, then runs any
 * callback queued by Initialize. Each later Update advances the plugin by the milliseconds elapsed
 * since the previous call. The LoadAsset overloads start asynchronous loads and report results
 * either to a C# delegate or to one Lua function. That Lua function also receives scene-finished
 * and memory events, with an EventId value as the first argument.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SocialPlatforms;
using System;

namespace LuaFramework{
    public class ResourceManager : Manager {
        /// <summary>
        /// Single Lua function for every event this class raises; its first argument is an EventId
        /// value, followed by the request index and result where there is one.
        /// </summary>
        public LuaInterface.LuaFunction LoadResourceAsyncCallBack = null; // bundle资源加载lua回调

        public const bool preLoadAssets = true;  // 是否预加载资源
                
        //-----------------------bundle---------------------

        private System.Action ResourceInitialedFinished = null;
        private ixrinia.ldj.sdk.AssetBundlerLoader mAssetBundleLoader;
        private BundleSolutionSDK.UpdateManager mUpdateMgr;
        /// <summary>
        /// Set to true at the start of setup, so the setup block in Update runs once.
        /// </summary>
        public bool isInitialed = false; // 必须要先初始化，否则Update中可能调用到未定义值
        /// <summary>
        /// Millisecond timestamp, measured from m_oldTime, of the previous Update; the difference
        /// to the current time gives the tick length.
        /// </summary>
        private double lastTime = 0;
        /// <summary>
        /// Fixed origin for the millisecond timestamps; only differences between timestamps are
        /// used.
        /// </summary>
        System.DateTime m_oldTime = new System.DateTime(1970, 1, 1);

        public ResourceManager()
        {
        }

        /// <summary>
        /// 是否是Bundle打包使用方式
        /// </summary>
        public static bool useBundle
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        /// <summary>
        /// Runs initOK at once if setup has finished, else stores it for Update to call after
        /// setup; only one pending callback is kept, so a second call before setup replaces the
        /// first.
        /// </summary>
        public void Initialize(System.Action initOK)
        {

            if (isInitialed == true)
            {
                initOK();
            }
            else
            {
                ResourceInitialedFinished = initOK;    
            }
        }

        void Awake()
        {
            DontDestroyOnLoad(this);
            Update(); // sets up at once: UpdateMain's Start uses the loader before this Update first runs
        }

        private string IdToPath(int resID)
        {
            return string.Empty;
        }

        private string[] IdToPathArray(int[] resIDArray)
        {

            return null;
        }

        private com.ixrinia.plugin.res.IResConfig GetResConfig(string path)
        {
            if (useBundle == false)
            {
                Debug.LogError("resPath:"+ path);
                com.ixrinia.plugin.res.EditorResConfig res = new com.ixrinia.plugin.res.EditorResConfig();
                res.AssetPath = path;

                return res;
            }
            {
        		// Looks up the bundle that holds the asset; null means the path is in no bundle,
        		// and the plugin then receives a null config.
        		string bundleString =mAssetBundleLoader.GetBundleName(path);
                if (bundleString == null)
                {
                    com.Log.plugin.log.LogSystem.Error("mAssetBundlerLoader   GetResCmAssetBundlerLoaderonfig,not find : path {0}   ",path);
                    return null;
                }
                // The asset's own bundle comes first, then the bundles it depends on; for a bundle
                // with two dependencies the array holds three names, with the owner at index 0.
                System.Collections.Generic.List<string> resStrList = new System.Collections.Generic.List<string>();
                resStrList.Add(bundleString);

                string[] resDependencies = mAssetBundleLoader.GetBundleDependencies(bundleString);
                resStrList.AddRange(resDependencies);

                com.ixrinia.plugin.res.BundleResConfig res = new com.ixrinia.plugin.res.BundleResConfig();
                res.AssetPath = path; 
                res.BundleNameArray = resStrList.ToArray();

                 
                    if(path.EndsWith(".unity"))
                    {
       

                    }

                return res;
            }
        }

        private com.ixrinia.plugin.res.IResConfig[] GetResConfigArray(string[] resPathArray)
        {
            com.ixrinia.plugin.res.EditorResConfig res = new com.ixrinia.plugin.res.EditorResConfig();
            res.AssetPath = "prefab1";
            com.ixrinia.plugin.res.EditorResConfig res2 = new com.ixrinia.plugin.res.EditorResConfig();
            res2.AssetPath = "prefab1";

            System.Collections.Generic.List<com.ixrinia.plugin.res.IResConfig> resStrList = new System.Collections.Generic.List<com.ixrinia.plugin.res.IResConfig>();
            resStrList.Add(res);
            resStrList.Add(res2);
           


            return resStrList.ToArray();
        }
        

        private void ResourceCallBack(int index, object obj)
        {
            Debug.LogError("index " + index.ToString() + "object + " + obj.ToString());
        }
      

        private void Update()
        {
            // One-time setup on the first call, from Awake. The delegates are assigned before Init, and the
            // waiting Initialize callback runs only after Init returns.
            if (isInitialed == false)
            {
                isInitialed = true; 
                mAssetBundleLoader = new ixrinia.ldj.sdk.AssetBundlerLoader();
                mAssetBundleLoader.mFileManager = new ixrinia.ldj.sdk.FileManager();
                GameObject  m_gameObject =new GameObject();
                // The plugin's static loader field is set to this same instance, so Exists and
                // GetResConfig query the loader the plugin uses.
                com.ixrinia.plugin.res.ResourceManager.m_AssetBundleLoader = mAssetBundleLoader;

                // The plugin resolves ids and paths by calling back into the lookup methods of
                // this class that are assigned here.
                com.ixrinia.plugin.res.ResourceManager.Singleton.IdToPath = IdToPath;
                com.ixrinia.plugin.res.ResourceManager.Singleton.IdToPathArray = IdToPathArray;
                com.ixrinia.plugin.res.ResourceManager.Singleton.GetResConfig = GetResConfig;
                com.ixrinia.plugin.res.ResourceManager.Singleton.GetResConfigArray = GetResConfigArray;

                com.ixrinia.plugin.res.ResourceManager.Singleton.Init(preLoadAssets);


                if (ResourceInitialedFinished != null)
                {
                    ResourceInitialedFinished();
                }
                // The first tick then measures from setup, not from 1970.
                lastTime = DateTime.Now.Subtract(m_oldTime).TotalMilliseconds;
            }


            // Elapsed time is in milliseconds: a previous tick at 1,000,000 and a current time of
            // 1,000,016 give Tick(16). On the setup call the value is near zero. The cast to uint
            // drops the fraction.
            TimeSpan ts = DateTime.Now.Subtract(m_oldTime);
            var now = ts.TotalMilliseconds;
            double realTime = now - lastTime;
            lastTime = now;

            com.ixrinia.plugin.res.ResourceManager.Singleton.Tick((uint)realTime);
        }



        /// <summary>
        /// 加载资源
        /// </summary>
        public int LoadAsset(string abName, System.Action<UnityEngine.Object[]>  func,Type loadType=null,int priority =0)
        {
            // A negative id from the plugin means the load was not started.
            int resID = -1;
            if (loadType != null)
            {
                resID = com.ixrinia.plugin.res.ResourceManager.Singleton.LoadResourceAsync(
            abName, loadType,priority);
            }
            else
            {
                resID = com.ixrinia.plugin.res.ResourceManager.Singleton.LoadResourceAsync(
           abName, priority);
            }
            

            
            // On failure the delegate still runs, with a one-element array holding null, so
            // callers handle both outcomes through the same callback.
            if (resID < 0)
            {
                if (func!= null)
                {   
              		func(new UnityEngine.Object[] { null });
                }
            }
            else 
            {
                // The result is cast with as, so anything that is not a UnityEngine.Object arrives
                // as null inside the array.
                com.ixrinia.plugin.res.ResourceManager.Singleton.RegisterCallBack(resID, (int index, object obj)=>{
					if (func != null)
						func(new UnityEngine.Object[] { obj as UnityEngine.Object });
				} );


            }
            return 0;
        }


        //lua callback
        // 加载单个资源
        public void LoadAsset(int idIndex, string abName,System.Type loadType)
        {
              int resID = -1;
            if (loadType != null)
            {
                resID = com.ixrinia.plugin.res.ResourceManager.Singleton.LoadResourceAsync(
            abName, loadType);
            }
            else
            {
                resID = com.ixrinia.plugin.res.ResourceManager.Singleton.LoadResourceAsync(
           abName);
            }
            

            
            // Failure is reported to Lua immediately with a null object; success is reported
            // later, when the plugin invokes the registered callback.
            if (resID < 0)
            {
                if (LoadResourceAsyncCallBack != null)
                    LoadResourceAsyncCallBack.Call<int, int, UnityEngine.Object>((int)EventId.LOADRESOUCE_CALLBACK, idIndex, null);
               
            }
            else 
            {
                // LoadResourceAsyncCallBack is read when the load finishes, not when it starts, so
                // whichever Lua function is set then receives the result; idIndex lets Lua match
                // it to its request.
                com.ixrinia.plugin.res.ResourceManager.Singleton.RegisterCallBack(resID, (int index, object obj) =>
				{
					if (LoadResourceAsyncCallBack != null)
						LoadResourceAsyncCallBack.Call<int, int, object>((int)EventId.LOADRESOUCE_CALLBACK, idIndex, obj);
	
				});
            }
            	
        }

        // 加载多个资源
        public void LoadAsset(int idIndex, string[] abName, System.Type loadType)
        {
            int resID = -1;
            if (loadType != null)
            {
                resID = com.ixrinia.plugin.res.ResourceManager.Singleton.LoadResourceAsync(
            abName, loadType);
            }
            else
            {
                resID = com.ixrinia.plugin.res.ResourceManager.Singleton.LoadResourceAsync(
           abName);
            }
            
            // On failure only the event id and idIndex are passed, so the Lua side gets no result
            // array.
            if (resID < 0)
            {
                if (LoadResourceAsyncCallBack != null)
                    LoadResourceAsyncCallBack.Call<int, int>((int)EventId.LOADRESOUCE_CALLBACK, idIndex);
                
            }
            else
            {
				// Array loads use a separate registration whose callback receives all the loaded
				// objects in one call.
				com.ixrinia.plugin.res.ResourceManager.Singleton.RegisterArrayCallBack(resID, (int index, object[] objs) =>
				{
					if (LoadResourceAsyncCallBack != null)
						LoadResourceAsyncCallBack.Call<int, int, object[]>((int)EventId.LOADRESOUCE_CALLBACK, idIndex, objs);                   
				});                
            }
        }

        /// <summary>
        /// Unsubscribes itself first, so it handles a single scene load. The stored callback is
        /// cleared before it is invoked, so that callback can store a new one without it being
        /// wiped.
        /// </summary>
        protected void DefaultSceneLoadedCallBack(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode loadSceneMode)
        {
            UnityEngine.SceneManagement.SceneManager.sceneLoaded -= DefaultSceneLoadedCallBack;
            if (_vSceneLoadedCallback == null)
            {
                return;
            }
            var func = _vSceneLoadedCallback;
            _vSceneLoadedCallback = null;
            func(scene, loadSceneMode);
        }

        /// <summary>
        /// One-shot handler that DefaultSceneLoadedCallBack consumes and clears.
        /// </summary>
        private Action<UnityEngine.SceneManagement.Scene, UnityEngine.SceneManagement.LoadSceneMode> _vSceneLoadedCallback;

        public AsyncOperation LoadSceneAsync(string resPath, int idIndex, UnityEngine.SceneManagement.LoadSceneMode mode = UnityEngine.SceneManagement.LoadSceneMode.Single)
        {
            com.ixrinia.plugin.res.ResourceManager.Singleton.LoadSceneAsync(resPath, mode);
            // The state callback is registered after the load is requested; only the Finished
            // state is forwarded to Lua, so progress values and error codes are dropped here.
            com.ixrinia.plugin.res.ResourceManager.Singleton.RegisterSceneLoadedCallBack((string sceneName, com.ixrinia.plugin.res.callback.ResourceCallback.LoadSceneState state, float progress, int errorCode) =>
            {
                if (state == com.ixrinia.plugin.res.callback.ResourceCallback.LoadSceneState.Finished)
                {
                    LoadResourceAsyncCallBack.Call<int, int>((int)EventId.LOADSCENE_CALLBACK, idIndex);
                }
            });
            return null;
        }
        // 是否存在这个资源
        public bool Exists(string path)
        {
            
           // The loader is created in Awake.
           string bundleString = mAssetBundleLoader.GetBundleName(path);    
            // True when the loader maps the path to a bundle name; nothing is loaded.
            return bundleString != null;
        }

        /// <summary>
        /// This method and the two below only forward an event id to Lua, and they do nothing when
        /// no Lua function is set.
        /// </summary>
        public void MemClean()
        {
            if (LoadResourceAsyncCallBack != null)
                LoadResourceAsyncCallBack.Call<int>((int)EventId.EVENT_MEM_CLEAN);
                
        }
        public void ForceMemClean()
        {
            if (LoadResourceAsyncCallBack != null)
                LoadResourceAsyncCallBack.Call<int>((int)EventId.EVENT_MEM_FORCE_CLEAN);
        }
        public void ForceAsyncEnd()
        {
            if (LoadResourceAsyncCallBack != null)
                LoadResourceAsyncCallBack.Call<int>((int)EventId.EVENT_ASYNC_FORCE_END);
        }

        public void MemCleanUp()
        {
            // Calls the plugin directly without going through Lua, unlike ForceMemClean above,
            // which only notifies Lua.
            com.ixrinia.plugin.res.ResourceManager.Singleton.ForceMemClean();
        }
    }


}
