// Stand-in for UnityEngine's AndroidJavaObject (neither the engine nor an Android device is here):
// it plays the device for the few Java calls the project makes, writing each to the log, and throws
// for any other class, or off the Android player, as Unity does.
using System;
using System.IO;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        static readonly string[] classes = { "com.unity3d.player.UnityPlayer", "com.unity3d.player.UnityPlayerActivity",
            "com.ixrinia.dog.lib.DevicesInfoUtil", "com.ixrinia.dog.lib.Restart", "android.media.MediaScannerConnection" };
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            if (Application.platform != RuntimePlatform.Android || Array.IndexOf(classes, className) < 0)
                throw new Exception("java.lang.ClassNotFoundException: " + className);
            this.className = className;
        }

        object Answer(string member)
        {
            Debug.Log("Java call: " + className + "." + member);
            switch (className + "." + member)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity":
                    return new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
                case "com.ixrinia.dog.lib.DevicesInfoUtil.GetFreeDiskSpace": // in MB
                    return new DriveInfo(Path.GetFullPath(Application.persistentDataPath)).AvailableFreeSpace / (1024 * 1024);
                case "com.ixrinia.dog.lib.Restart.getInstance":
                    return new AndroidJavaObject("com.ixrinia.dog.lib.Restart");
                case "com.unity3d.player.UnityPlayerActivity.startSpeechListener":
                case "com.ixrinia.dog.lib.Restart.restart":
                case "android.media.MediaScannerConnection.scanFile":
                    return null;
            }
            throw new Exception("java.lang.NoSuchMethodError: " + member);
        }

        public void Call(string methodName, params object[] args) { Answer(methodName); }
        public void CallStatic(string methodName, params object[] args) { Answer(methodName); }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)Answer(methodName); }
        public T GetStatic<T>(string fieldName) { return (T)Answer(fieldName); }
        public void Dispose() { }
    }
}
