/*
 * Declares a UnityEngine.iOS.Device class whose methods do nothing and whose read-only properties
 * are never assigned. It also holds DevInfo helpers for local clock strings, network reachability
 * and battery level.
 */
using UnityEngine;

namespace UnityEngine.iOS
{
	public sealed class Device
	{
		/// <summary>
		/// Unassigned get-only auto-properties read as null, false or the enum default.
		/// </summary>
		public static string	systemVersion							{ get; }		
		public static DeviceGeneration	generation						{ get; }		
		public static string	vendorIdentifier						{ get; }
		public static string	advertisingIdentifier 					{ get; }
		public static bool		advertisingTrackingEnabled				{ get; }		
		public static bool		hideHomeButton						    { get; set; }
		public static SystemGestureDeferMode deferSystemGesturesMode 	{ get; set; }
		public static void		ResetNoBackupFlag(string path)				 {}

		public static void		SetNoBackupFlag(string path)				 {}

		public static bool		RequestStoreReview()			               {
			return false;
		}
	}
}

public static class DevInfo
{
    public enum NetWorkType
    {
        NETWORK_UNAVAILABLE = 0,
        NetWork_3G_4G,
        NETWORK_WIFI,
    }

    public static string GetLocalTime()
    {
        return System.DateTime.Now.ToString("HH:mm");
    }

    public static string GetNextDayLocalTime()
    {
        System.DateTime timeInfo = System.DateTime.Now;
        System.DateTime timeInfoNew = System.DateTime.Now.AddDays(1);
        timeInfoNew = new System.DateTime(timeInfoNew.Year, timeInfoNew.Month, timeInfoNew.Day);
        // Time left until local midnight: at 22:15:30 the span is 1:44:30, printed as "01:44" with
        // the seconds dropped.
        System.TimeSpan timeSpan = timeInfoNew.Subtract(timeInfo);
        string retStr = string.Format("{0:D2}:{1:D2}", timeSpan.Hours, timeSpan.Minutes);
        Debug.Log(retStr);
        return retStr;
    }

    public static NetWorkType GetNetWorkType()
    {
        // LAN reachability, wired or Wi-Fi, maps to NETWORK_WIFI. Anything other than LAN or
        // carrier data counts as unavailable.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            return NetWorkType.NETWORK_WIFI;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            return NetWorkType.NetWork_3G_4G;
        }
        return NetWorkType.NETWORK_UNAVAILABLE;
    }

    public static float GetBatteryLevel()
    {
        // Unity gives a value from 0 to 1, or -1 where the level cannot be read.
        return SystemInfo.batteryLevel;
    }
}
