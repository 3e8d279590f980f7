/*
 * Implements Http by returning a MyHttpRequest for a whole URL or a byte range.
 */
using UnityEngine;
using UnityEngine.Networking;
using BundleSolutionSDK;

class MyHttp : Http
{
    public HttpRequest Get(string url)
    {
        return new MyHttpRequest(url);
    }
    /// <summary>
    /// Offset and length are passed unchanged to the request.
    /// </summary>
    public HttpRequest Get(string url, long offset, int length)
    {
        return new MyHttpRequest(url, offset, length);
    }
}
