/*
 * Http factory that makes each Get a new HttpRequestSample, ranged when offset and length are
 * given.
 */
using UnityEngine.Networking;
using BundleSolutionSDK;

class HttpSample : Http
{
	public HttpRequest Get(string url)
	{
		return new HttpRequestSample(url);
	}

	public HttpRequest Get(string url, long offset, int length)
	{
		return new HttpRequestSample(url, offset, length);
	}
}
