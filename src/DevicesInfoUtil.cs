/*
 * Calls Android Java classes through Unity's JNI wrappers: one static call reads free disk space,
 * with 1024 returned when the call throws, and another gets a restart object and tells it to
 * restart.
 */
using System;
using UnityEngine;

public class DevicesInfoUtil
{
   public static long GetFreeDiskSpace()
    {
        try
        {
            using (AndroidJavaClass _class = new AndroidJavaClass("com.ixrinia.dog.lib.DevicesInfoUtil"))
            {
                return _class.CallStatic<long>("GetFreeDiskSpace");
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex);  
        }
        return 1024;
    }

    public static void GameReStart()
    {
        AndroidJavaClass _class = new AndroidJavaClass("com.ixrinia.dog.lib.Restart");
        AndroidJavaObject restart = _class.CallStatic<AndroidJavaObject>("getInstance", new object[] {"ReStart"});
        restart.Call("restart");
    }

}
