/*
 * HttpRequest built on UnityWebRequest; run Send as a coroutine to completion before reading
 * IsError, Text or Data.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using BundleSolutionSDK;

class HttpRequestSample : HttpRequest
{
	#region Fields

	UnityWebRequest web_;
	bool range_;

	#endregion

	public HttpRequestSample(string url)
	{
		web_ = UnityWebRequest.Get(url);
		range_ = false;
	}

	public HttpRequestSample(string url, long offset, int length)
	{
		web_ = UnityWebRequest.Get(url);
		// The Range end is inclusive: offset 100 with length 50 sends bytes=100-149.
		web_.SetRequestHeader("Range", "bytes=" + offset + "-" + (offset + length - 1));
		range_ = true;
	}

	public bool IsError()
	{
		// A ranged request only succeeds on 206, so a server that ignores Range and answers 200
		// counts as an error.
		return web_.isNetworkError || (range_ ? (web_.responseCode != 206) : (web_.responseCode != 200));
	}

	public string ErrorMessage()
	{
		return (web_.isNetworkError) ? web_.error : web_.downloadHandler.text;
	}

	public IEnumerator Send()
	{
		yield return web_.SendWebRequest();
	}

	public string Text()
	{
		return web_.downloadHandler.text;
	}

	public Byte[] Data()
	{
		return web_.downloadHandler.data;
	}
}
