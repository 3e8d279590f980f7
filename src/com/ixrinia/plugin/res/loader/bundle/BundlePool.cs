/*
 * Keeps a process-wide cache of loaded bundles keyed by bundle name, plus two lookups that map
 * Unity objects to their ObjectBundleData: one for game objects and one for assets. All state
 * lives in static dictionaries shared by every caller, and the instance constructor does nothing.
 * ClearUnuseAsset asks each cached bundle to clean its data, then has Unity sweep unused assets.
 * Release empties all three maps and unloads every AssetBundle.
 */
using com.Log.plugin.log;
using System.Collections.Generic;
using UnityEngine;

namespace com.ixrinia.plugin.res.loader.bundle {
    // AssetBundle的数据池，里面包含AssetBundle 以及对应的资源
    public class BundlePool {
        /// <summary>
        /// One entry per bundle name, with room for 15000 reserved up front.
        /// </summary>
        public static Dictionary<string, BundleData> m_vBundleDataDic = new Dictionary<string, BundleData>(15000);

        public static Dictionary<UnityEngine.Object, ObjectBundleData> m_vGameObjBundleDataDic = new Dictionary<UnityEngine.Object, ObjectBundleData>();

        public static Dictionary<UnityEngine.Object, ObjectBundleData> m_vAssetObjectBundleDataDic = new Dictionary<UnityEngine.Object, ObjectBundleData>();

        public BundlePool(){
        }

        /// <summary>
        /// 把Bundle数据缓存到内存池里面
        /// </summary>
        /// <param name="bundleName"></param>
        /// <param name="rBData"></param>
        public static void AddBundleData(string bundleName, BundleData rBData) {
            // The first registration wins, and a later BundleData with the same name is silently
            // dropped.
            if (!m_vBundleDataDic.ContainsKey(bundleName)) {
                m_vBundleDataDic.Add(bundleName, rBData);
            }
        }

        /// <summary>
        /// 根据Bundlename从内存池里面释放Bundle数据
        /// </summary>
        /// <param name="bundleName"></param>
        public static void RemoveBundleData(string bundleName) {
            // Removing a name that is not cached logs an error instead of throwing.
            if (m_vBundleDataDic.ContainsKey(bundleName)) {
                m_vBundleDataDic.Remove(bundleName);
            }

            else {
                LogSystem.ErrorT("ResMgr", "Cann't find bundle from pool ,bundleName {0}", bundleName);
            }
        }
        public static bool ContainBundleData(string bundleName) {
            return m_vBundleDataDic.ContainsKey(bundleName);
        }

        /// <summary>
        /// 从内存池里面取出Bundle数据
        /// </summary>
        /// <param name="bundleName"></param>
        /// <returns></returns>
        public static BundleData GetBundleData(string bundleName) {
            // The indexer throws KeyNotFoundException for an unknown name, so check
            // ContainBundleData first.
            return m_vBundleDataDic[bundleName];
        }

        public static void ClearUnuseAsset() {
            // The loop runs over a copy of the keys rather than enumerating the dictionary itself
            // while each entry is cleaned.
            List<string> vkeyList = new List<string>(m_vBundleDataDic.Keys);

            foreach (string key in vkeyList) {
                //释放assetbundle   资源部分 
                m_vBundleDataDic[key].CleanBundleData();
            }

            // This is called after the loop, so Unity's sweep of unreferenced assets happens once
            // every bundle has cleaned its data.
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// 清除所有
        /// </summary>
        public static void Release() {

            m_vBundleDataDic.Clear();
            m_vGameObjBundleDataDic.Clear();
            m_vAssetObjectBundleDataDic.Clear();
            // Passing true also unloads objects already loaded from the bundles.
            AssetBundle.UnloadAllAssetBundles(true);
        }

        public static void AddObjectBundleDataGameObj(Object obj, ObjectBundleData obd) {
            // Dictionary.Add throws ArgumentException if the object is already registered, unlike
            // AddBundleData.
            m_vGameObjBundleDataDic.Add(obj, obd);
        }

        public static void RemoveObjectBundleDataByGameObj(Object obj) {
            // An unregistered object is ignored without logging, unlike RemoveBundleData.
            m_vGameObjBundleDataDic.Remove(obj);
        }
        public static bool FindGameObjBundleDataByGameObj(Object obj) {
            return m_vGameObjBundleDataDic.ContainsKey(obj);
        }

        public static ObjectBundleData GetObjectBundleDataByGameObj(Object obj) {
            if (m_vGameObjBundleDataDic.ContainsKey(obj)) {
                return m_vGameObjBundleDataDic[obj];
            }

            // A miss returns null rather than throwing.
            return null;
        }

        public static void AddObjectBundleDataByAsset(Object asset, ObjectBundleData obd) {
            // Registering the same asset twice throws ArgumentException.
            m_vAssetObjectBundleDataDic.Add(asset, obd);
        }

        public static void RemoveObjectBundleDataByAsset(Object asset) {
            m_vAssetObjectBundleDataDic.Remove(asset);
        }

        public static bool FindGameObjBundleDataByAsset(Object asset) {
            // Despite the name, this checks the asset map, not the game object map.
            return m_vAssetObjectBundleDataDic.ContainsKey(asset);
        }

        public static ObjectBundleData GetObjectBundleDataByAsset(Object asset) {
            if (m_vAssetObjectBundleDataDic.ContainsKey(asset)) {
                return m_vAssetObjectBundleDataDic[asset];
            }

            return null;
        }
    }
}
