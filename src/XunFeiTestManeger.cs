/*
 * Gets the current Unity Android activity in Init, then calls its startSpeechListener Java method;
 * Init must run before StartListener.
 */
using ParaSDK;
using UnityEngine;

public class XunFeiTestManeger : Manager
{

    AndroidJavaObject jo;


    public void Init()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public void StartListener()
    {
        jo.Call("startSpeechListener");
    }

    public void Result(string recognizerResult)
    {

    }
}
