using System;
using System.Collections.Generic;
using UnityEngine;
using UnionAd;

/// <summary>
/// Full-screen and reward video ads of the Union ad network. The network reports what happens to
/// an ad (adType: VideoAd.Loaded, Shown, Rewarded, Closed) with the ad's ID, possibly off the main
/// thread, so each report is queued in unionQueue; UpdateCheck, called every frame from Lua, runs
/// the queue on the main thread, where the Loaded callbacks raise the handler events.
/// </summary>
public class UnionAdMgr
{
	public delegate void UnionFullScreenHandler(int adType, string adID);
	public delegate void UnionRewardAdHandler(int adType, string adID);

	public static Queue<Action> unionQueue = new Queue<Action>();
	static UnionAdMgr instance;

	public string FullScreenVideoID;
	public string RewardAdID;
	public event UnionFullScreenHandler unionFullScreenHandler;
	public event UnionRewardAdHandler unionRewardAdHandler;

	VideoAd fullScreenAd;
	VideoAd rewardAd;

	public static UnionAdMgr Instance()
	{
		if (instance == null)
			instance = new UnionAdMgr();
		return instance;
	}

	public static void UpdateCheck()
	{
		lock (unionQueue)
			while (unionQueue.Count > 0)
				unionQueue.Dequeue()();
	}

	static void Post(Action action)
	{
		lock (unionQueue)
			unionQueue.Enqueue(action);
	}

	public bool RewardADReady()
	{
		return rewardAd != null && rewardAd.IsReady;
	}

	public bool FullScreeVideoReady()
	{
		return fullScreenAd != null && fullScreenAd.IsReady;
	}

	public void FullScreenVideoAdLoaded(int adType, string adID)
	{
		if (unionFullScreenHandler != null)
			unionFullScreenHandler(adType, adID);
	}

	public void UnionRewardAdHandlerLoaded(int adType, string adID)
	{
		if (unionRewardAdHandler != null)
			unionRewardAdHandler(adType, adID);
	}

	public void LoadFullScreenVideoAd()
	{
		fullScreenAd = VideoAd.Load(FullScreenVideoID, false, (type, id) => Post(() => FullScreenVideoAdLoaded(type, id)));
	}

	public void ShowFullScreenVideoAd()
	{
		if (fullScreenAd != null)
			fullScreenAd.Show();
	}

	public void DisposeFullScreenVideoAd()
	{
		if (fullScreenAd != null)
			fullScreenAd.Dispose();
		fullScreenAd = null;
	}

	public void LoadRewardAd()
	{
		rewardAd = VideoAd.Load(RewardAdID, true, (type, id) => Post(() => UnionRewardAdHandlerLoaded(type, id)));
	}

	public void ShowRewardAd()
	{
		if (rewardAd != null)
			rewardAd.Show();
	}

	public void DisposeRewardAds()
	{
		if (rewardAd != null)
			rewardAd.Dispose();
		rewardAd = null;
	}

	public void PrintLog(string str)
	{
		Debug.Log("UnionAdMgr: " + str);
	}
}
