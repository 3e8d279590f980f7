using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.ixrinia.plugin.res.loader.bundle {
    // One loaded AssetBundle; the assets loaded through it are held weakly, so they live only while a caller keeps them.
    public class BundleData {
        public AssetBundle m_Bundle;

        private string m_BundleName;

        private List<WeakReference> m_vAssetList = new List<WeakReference>();

        public BundleData(string bundleName, AssetBundle bundle) {
            m_BundleName = bundleName;
            m_Bundle = bundle;
        }

        public void AddAsset(UnityEngine.Object asset) {
            m_vAssetList.Add(new WeakReference(asset));
        }

        /// <summary>
        /// Once no asset loaded through this bundle is held any more, the bundle is unloaded and leaves the pool.
        /// </summary>
        public void CleanBundleData() {
            m_vAssetList.RemoveAll(asset => !asset.IsAlive);
            if (m_vAssetList.Count > 0) {
                return;
            }
            m_Bundle.Unload(true);
            BundlePool.RemoveBundleData(m_BundleName);
        }
    }
}
