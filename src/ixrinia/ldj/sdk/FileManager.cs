using System.IO;
using UnityEngine;

namespace ixrinia.ldj.sdk
{
    public class FileManager
    {
        private BundleSolutionSDK.Android.APKFileSystem mApk;

        /// <summary>
        /// Opens a file of the bundles folder: the downloaded copy under persistentDataPath/download
        /// when there is one, else the packaged one under streamingAssets/bundles, which the Android
        /// player reads from inside the APK (assets/bundles).
        /// </summary>
        public Stream Open(string name)
        {
            string path = Application.persistentDataPath + "/download/" + name;
            if (File.Exists(path))
            {
                return File.OpenRead(path);
            }
            if (Application.platform != RuntimePlatform.Android)
            {
                return File.OpenRead(Application.streamingAssetsPath + "/bundles/" + name);
            }
            if (mApk == null)
            {
                mApk = new BundleSolutionSDK.Android.APKFileSystem("assets/bundles");
            }
            return mApk.OpenRead(name);
        }
    }
}
