using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace ixrinia.ldj.sdk
{
    /// <summary>
    /// Reads the bundle list, "bundles.txt" beside the bundles, the first time it is asked. A line
    /// "bundle: dependency, dependency" names a bundle and every bundle it needs; the indented lines
    /// after it are the asset paths that bundle holds (compared ignoring case).
    /// </summary>
    public class AssetBundlerLoader
    {
        public FileManager mFileManager;
        private Dictionary<string, string> mAssetBundles;
        private Dictionary<string, string[]> mDependencies;

        private void ReadList()
        {
            mAssetBundles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            mDependencies = new Dictionary<string, string[]>();
            string bundle = null;
            using (StreamReader reader = new StreamReader(mFileManager.Open("bundles.txt")))
            {
                for (string line; (line = reader.ReadLine()) != null; )
                {
                    if (line.Trim().Length == 0)
                    {
                        continue;
                    }
                    if (char.IsWhiteSpace(line[0]))
                    {
                        mAssetBundles[line.Trim()] = bundle;
                        continue;
                    }
                    int colon = line.IndexOf(':');
                    bundle = line.Substring(0, colon).Trim();
                    mDependencies[bundle] = line.Substring(colon + 1).Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);
                }
            }
        }

        /// <summary>
        /// The bundle holding the asset, or null when the list does not name it.
        /// </summary>
        public string GetBundleName(string assetPath)
        {
            if (mAssetBundles == null)
            {
                ReadList();
            }
            string bundle;
            mAssetBundles.TryGetValue(assetPath, out bundle);
            return bundle;
        }

        /// <summary>
        /// Asked after GetBundleName, which has read the list.
        /// </summary>
        public string[] GetBundleDependencies(string bundleName)
        {
            return mDependencies[bundleName];
        }

        public AssetBundle LoadBundle(string bundleName)
        {
            return AssetBundle.LoadFromStream(mFileManager.Open(bundleName));
        }
    }
}
