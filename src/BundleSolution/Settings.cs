using UnityEngine;

namespace BundleSolution
{
    /// <summary>
    /// Every field is a mutable static, so values can be replaced at startup before the update flow
    /// reads them.
    /// </summary>
    public class Settings
    {
		/// <summary>
		/// The chunk size.
		/// </summary>
        public static int chunkSize = 65536;
		
		/// <summary>
		/// The name of the list file.
		/// </summary>
		public static string listFileName = "_list";
		
		/// <summary>
		/// The name of the build file.
		/// </summary>
		public static string buildFileName = "_build";
		
		/// <summary>
		/// The name of the bundle file extent name.
		/// </summary>
		public static string bundleFileExtName = string.Empty;
		
		/// <summary>
		/// The package file extent name.
		/// </summary>
		public static string packageFileExtName = string.Empty;

        public static string luaPackFix = "gsx.abs";

        /// <summary>
        /// 版本模式，true时会检测资源。
        /// </summary>
        public static bool updateMode = true;

        /// <summary>
        /// Lua字节码模式
        /// </summary>
        public static bool luaByteMode = true;

		/// <summary>
		/// Status texts shown to the player during resource checking, downloading and patching.
		/// </summary>
		public static string checking = "检测更新资源中";
		public static string upToData = "检测完成";
		public static string downloadReay = "准备下载资源";
		/// <summary>
		/// {0} is the amount already downloaded and {1} the total, both in MB.
		/// </summary>
		public static string downloading = "资源包已更新{0}/{1}MB";
		/// <summary>
		/// This is the same text as patchBegin.
		/// </summary>
		public static string downFinshined = "本地资源写入中";
		public static string applyCheck = "本地资源对比中";
		public static string patchBegin = "本地资源写入中";
		public static string patchEnd = "本地资源写入完成";
		public static string unCompress = "解压脚本中";
		public static string unCompressExit = "解压完成";
		public static string loadingResource = "加载资源！(不消耗流量)";
		public static string updateFail = "资源包升级失败，可能因为您的网络状况不佳，请您检查网络环境后重试";
		/// <summary>
		/// {0} is the update size in MB. It is shown only when the player is on mobile data.
		/// </summary>
		public static string updateConfirm = "报告铲屎官！有{0}MB的内容需要更新！您正使用移动网络，是否继续下载？";
		public static string netError = "网络无法连接，请检查手机设置并重试";

        public Settings()
        {
        }
    }
}
