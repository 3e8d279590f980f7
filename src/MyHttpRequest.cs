/*
 * Adapts UnityWebRequest to the update SDK's HttpRequest interface for GET downloads, which can be
 * limited to a byte range. Send must be run as a coroutine to completion before the status and
 * body accessors are read.
 */
using System.Collections;
using UnityEngine.Networking;

internal class MyHttpRequest : BundleSolutionSDK.HttpRequest
{
    private UnityWebRequest web_;
    private bool range_;

    public MyHttpRequest(string url)
    {
        web_ = UnityWebRequest.Get(url);
    }

    public MyHttpRequest(string url, long offset, int length)
    {
        web_ = UnityWebRequest.Get(url);
        // The range end is inclusive: offset 100 with length 50 gives bytes=100-149.
        web_.SetRequestHeader("Range", "bytes=" + offset + "-" + (offset + length - 1));
        range_ = true;
    }

    public bool IsError()
    {
        if (web_.isNetworkError)
        {
            return true;
        }
        return range_ ? web_.responseCode != 206 : web_.responseCode != 200;
    }

    public string ErrorMessage()
    {
        return web_.isNetworkError ? web_.error : web_.downloadHandler.text;
    }

    public IEnumerator Send()
    {
        yield return web_.SendWebRequest();
    }

    public string Text()
    {
        return web_.downloadHandler.text;
    }

    public byte[] Data()
    {
        return web_.downloadHandler.data;
    }
}
