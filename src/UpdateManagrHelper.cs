/*
 * Runs the startup update flow behind a loading panel. StartUpdate checks the network and the
 * remote version, then hands work to an UpdateLogic component; its events arrive in OnUpdateEvent,
 * which sets the progress message and whether the bar is shown. When updating ends,
 * OnUpdateManagerCallEnd compares the stored resource version with the build config, then either
 * unpacks the downloaded or bundled gsx.zip into the Lua script folder or exits straight away.
 * After unpacking, _managerFlag is UnCompressExit, and the next Update call deletes the downloaded
 * zip, moves to ResourcesInit and fires onUpdateExit.
 */
using BundleSolution;
using BundleSolutionSDK;
using ICSharpCode.SharpZipLib.Zip;
using LuaFramework;
using ParaSDK;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class UpdateManagrHelper : MonoBehaviour
{
    /* 变体更新文件解压标志
    */
    public enum UpdateManagerFlag
    {
        /// <summary>
        /// Stages run in declaration order: Update while UpdateLogic works, then UnCompress while a
        /// zip is chosen and unpacked.
        /// </summary>
        Update,
        UnCompress,
        /// <summary>
        /// Set right after unpacking, so that the next frame's Update finishes the work once and
        /// then moves on to ResourcesInit.
        /// </summary>
        UnCompressExit,
        ResourcesInit
    }
    /// <summary>
    /// PlayerPrefs key holding the resource version of the last unpack; GetAppVersion compares it
    /// with the build config.
    /// </summary>
    public static string APP_VERSION_KEY = "APP_VERSION_KEY";
    /// <summary>
    /// Scene path searched with GameObject.Find to locate the loading panel's slider and progress
    /// text.
    /// </summary>
    public static string _loadingPanelUrl = "UIRoot/NormalRoot/Loading_01_UI";

    private GameObject _managerObjs;
    /// <summary>
    /// Picks the source of the progress bar in Update and triggers the post-unpack step once it is
    /// UnCompressExit.
    /// </summary>
    private UpdateManagrHelper.UpdateManagerFlag _managerFlag;
    private UpdateLogic _updateLogic;
    private Slider slider;
    private Text text;
    private UpdateConfirmManager updateConfirmManager;
    /// <summary>
    /// When false, Update leaves the slider and label as they are; OnUpdateEvent turns it on and
    /// off per stage.
    /// </summary>
    private bool showProgress_;
    /// <summary>
    /// Set after ApplyFailed, so that a later DownloadReady keeps the bar and message as they are
    /// during the repair download.
    /// </summary>
    private bool repair_;
    public static string _versionTextUrl = "Assets/_Resource/Config/BuildConfig.txt";
    private string progressMsg;
    private bool mRunningUpdates = false;
    private string mAssetBundleRoot;
    private string mWriteRoot;
    private string mDownloadRoot;
    private StringBuilder _loadingText;
    /// <summary>
    /// Shown by the bar and label while _managerFlag is UnCompress.
    /// </summary>
    private float unCompressProgress;
    public delegate void OnUpdateExit();
    public UpdateManagrHelper.OnUpdateExit onUpdateExit { get; set; }
    
    private void Start()
    {
        _managerObjs = base.gameObject;
        _managerFlag = UpdateManagrHelper.UpdateManagerFlag.Update;

        _loadingText = new StringBuilder();
        unCompressProgress = 0;
        mRunningUpdates = false;
        // Full paths are resolved once here; OnUpdateManagerCallEnd and Update build the zip and
        // unpack paths from them.
        mAssetBundleRoot = (Path.GetFullPath(Application.streamingAssetsPath + "/bundles"));
        mWriteRoot = (Path.GetFullPath(Application.persistentDataPath + "/LuaScripts/lua"));
        mDownloadRoot = (Path.GetFullPath(Application.persistentDataPath + "/download"));
        StartUpdate();
    }

    public void StartUpdate()
    {
        if (useHotUpdate)
        {
            if (Application.isMobilePlatform)
            {
                // With no network, the dialog's _quitConfirm result closes it and calls
                // StartUpdate again, so the check repeats until the network is back; any other
                // result quits the app.
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    _UpdateConfirmManager.NetErrorConfirm((string flag) =>
                    {
                        if (flag.Equals(UpdateConfirmManager._quitConfirm))
                        {
                            _UpdateConfirmManager.CloseConfirm();
                            StartUpdate();
                        }
                        else
                        {
                            Application.Quit();
                        }
                        return;
                    }, Settings.netError);
                    return;
                }
                // The callback gets the versions, whether an update is needed and the URLs; with
                // nothing to update it goes straight to the unpack step.
                CurrentVersionCheck(delegate (string parentVersion, string currentVersion, bool needUpdates, string urls)
                {
                    if (!needUpdates)
                    {
                        OnUpdateManagerCallEnd();
                        return;
                    }
                    mRunningUpdates = true;

                    // UpdateLogic is added and subscribed together, so a repeat pass never adds a
                    // second OnUpdateEvent handler.
                    if (null == _managerObjs.GetComponent<UpdateLogic>())
                    {
                        _updateLogic = _managerObjs.AddComponent<UpdateLogic>();
                        _updateLogic.onUpdateEvent += new UpdateLogic.OnUpdateEvent(OnUpdateEvent);
                    }
                    _updateLogic.StartInitializes(urls);
                    return;
                });
                return;
            }
            onUpdateExit();
            return;
        }
        if (Application.isMobilePlatform)
        {
            OnUpdateManagerCallEnd();
            return;
        }
        onUpdateExit();
    }

    public static string GetVersionUrl()
    {
        return "http://updates.example/VersionsCheck/Android";
    }

    public void Update()
    {
        if (showProgress_)
        {
            // During unpacking, unCompressProgress drives the bar instead of the update manager's
            // progress.
            if (_updateLogic != null && null != _updateLogic.updateManager_ && _managerFlag != UpdateManagrHelper.UpdateManagerFlag.UnCompress)
            {
                // The update manager's progress is a fraction, so 0.456 shows as "45.6" rounded by
                // "0." to "46%".
                SetProgressNum(_updateLogic.updateManager_.progress);
                if (progressMsg_ == Settings.downloading)
                {
                    // The StringBuilder is emptied before each frame's format, so the text doesn't
                    // build up across frames.
                    _loadingText.Remove(0, _loadingText.Length);
                    // Byte counts become megabytes with two decimals: 5,242,880 downloaded of
                    // 20,971,520 gives "5.00" and "20.00" for the downloading format string.
                    float downloadedMB = _updateLogic.updateManager_.bytesDownloaded / 1024f / 1024f;
                    float totalMB = _updateLogic.updateManager_.downloadSize / 1024f / 1024f;
                    _loadingText = _loadingText.AppendFormat(progressMsg_, downloadedMB.ToString("F2"), totalMB.ToString("F2"));
                    SetProgressDesc(_loadingText.ToString());
                }
                else
                {
                    SetProgressDesc(this.progressMsg_ + (_updateLogic.updateManager_.progress * 100f).ToString("0.") + "%");
                }
            }
            else
            {
                SetProgressNum(unCompressProgress);
                SetProgressDesc(this.progressMsg_ + (unCompressProgress * 100f).ToString("0.") + "%");
            }
        }
        if (_managerFlag == UpdateManagrHelper.UpdateManagerFlag.UnCompressExit)
        {

            // Runs once per unpack because the flag changes to ResourcesInit just below; removing
            // the downloaded zip keeps OnUpdateManagerCallEnd from unpacking it again on a later
            // run.
            string downloadedZip = Path.GetFullPath(mDownloadRoot + "/gsx.zip");
            if (File.Exists(downloadedZip))
            {
                File.Delete(downloadedZip);
            }
            _managerFlag = UpdateManagerFlag.ResourcesInit;
            progressMsg_ = Settings.unCompressExit;
            SetProgressDesc(this.progressMsg_ + (70.ToString("0.")) + "%");
            OnUpdateExitting();
        }
    }

    /// <summary>
    /// Maps each UpdateLogic event to a progress message and bar visibility, and moves the flow on
    /// at DownloadUptodate, DownloadFinished, ApplyFinished and ApplyFailed.
    /// </summary>
    public void OnUpdateEvent(EventId id, UpdateManager updateManager)
    {
        if (id == EventId.Updating)
        {
            progressMsg_ = Settings.checking;
            showProgress_ = true;
            return;
        }
        if (id == EventId.DownloadUptodate)
        {
            progressMsg_ = Settings.upToData;
            showProgress_ = false;
            OnUpdateManagerCallEnd();
            return;
        }
        if (id == EventId.DownloadReady)
        {
            // 显示更新提示
            if (!repair_)
            {
                showProgress_ = false;
                _updateLogic.updatesAvailable_ = true;
                float downloadedMB = updateManager.bytesDownloaded / 1024f / 1024f;
                float totalMB = updateManager.downloadSize / 1024f / 1024f;
                progressMsg_ = "Download: " + downloadedMB.ToString("F2") + "/" + totalMB.ToString("F2") + " MBytes";
            }
            // On a mobile data connection the download pauses through CtrlWait until the user
            // answers; the size is rounded to whole megabytes, so 12.6 MB shows as "13".
            if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            {
                _updateLogic.CtrlWait();
                float sizeMB = updateManager.downloadSize / 1024f / 1024f;
                string confirmContent = string.Format(Settings.updateConfirm, sizeMB.ToString("F0"));
                _UpdateConfirmManager.DownLoadConfirm(delegate (string flag)
                {
                    // The _quitConfirm result closes the dialog and resumes the paused download;
                    // any other result quits the app.
                    if (flag.Equals(UpdateConfirmManager._quitConfirm))
                    {
                        _UpdateConfirmManager.CloseConfirm();
                        _updateLogic.CtrlContinue();
                    }
                    else
                    {
                        Application.Quit();
                    }
                    return;
                }, confirmContent);
            }
            return;
        }
        if (id == EventId.TransferBegin)
        {
            progressMsg_ = Settings.downloading;
            showProgress_ = true;
            return;
        }
        if (id == EventId.TransferEnd)
        {
            progressMsg_ = Settings.downFinshined;
            showProgress_ = false;
            return;
        }
        if (id == EventId.DownloadFinished)
        {
            // Applying starts here only for a foreground download, with relaxed verification.
            if (!_updateLogic.downloadBackground_)
            {
                updateManager.verifyMode = VerifyMode.Relaxed;
                updateManager.StartApplyUpdate();
                progressMsg_ = Settings.downFinshined;
            }
            return;
        }
        if (id == EventId.ApplyCheck)
        {
            progressMsg_ = Settings.applyCheck;
            showProgress_ = true;
            return;
        }
        if (id == EventId.ApplyReady)
        {
            showProgress_ = false;
            return;
        }
        if (id == EventId.PatchBegin)
        {
            progressMsg_ = Settings.patchBegin;
            showProgress_ = true;
            return;
        }
        if (id == EventId.PatchEnd)
        {
            progressMsg_ = Settings.patchEnd;
            showProgress_ = false;
            return;
        }
        if (id == EventId.ApplyFinished)
        {
            OnUpdateManagerCallEnd();
            return;
        }
        if (id == EventId.ApplyFailed)
        {
            // 如果解析失败，则自动重新下载更新
            _updateLogic.InitVariables();
            this.repair_ = true;
            _updateLogic.playAfterApplied_ = true;
            updateManager.ClearApplyFlag();
            updateManager.verifyMode = VerifyMode.Strict;
            _updateLogic.DownLoadBegin();
            return;
        }
        if (id == EventId.FailedRequests)
        {
            // A failed request pauses the update behind the same confirm dialog, which either
            // resumes it or quits the app.
            _updateLogic.CtrlWait();
            _UpdateConfirmManager.DownLoadConfirm(delegate (string flag)
            {
                if (flag.Equals(UpdateConfirmManager._quitConfirm))
                {
                    _UpdateConfirmManager.CloseConfirm();
                    _updateLogic.CtrlContinue();
                }
                else
                {
                    Application.Quit();
                }
                return;
            }, Settings.netError);
        }
    }
    
    /* 结束热更调用
     */
    public void OnUpdateManagerCallEnd()
    {
        // Set first so that Update drives the bar from unCompressProgress instead of the update
        // manager while a source is chosen and unpacked.
        _managerFlag = UpdateManagrHelper.UpdateManagerFlag.UnCompress;
        string srcZip = "";
        bool unCompress = false;
        bool needMoveZip = false;
        //字节保存路径（版本更新时，可能覆盖原来的zip，所以先解压内存缓存saves里的zip，如果不存在才解压本地的）
        String unDir = mWriteRoot;
        srcZip = Path.GetFullPath(mDownloadRoot + "/gsx.zip");
        string defaultZip = LuaFramework.Util.AppContentPath() + "bundles/gsx.zip";
        // A downloaded zip always wins; the bundled one is considered only when no download is
        // present.
        if (File.Exists(srcZip))
        {
            unCompress = true;
        }
        // The stored version is overwritten with the build config's resVer before unpacking, so
        // the next launch compares against this version.
        GetAppVersion((parentVersion, currentVersion, needUpdates) => {
            mRunningUpdates = needUpdates;
            SetPreAppVersion(currentVersion);
            //如果版本升级差异大，则不进行热更新，需要做覆盖安装 或者 热更新文件不存在 或者 解压后的文件不存在,或者不是最新的zip文件
            if (!unCompress && (mRunningUpdates || !Directory.Exists(unDir) || InvalidFiles(unDir, defaultZip)))
            {
                srcZip = defaultZip;
                unCompress = true;
                // On Android the bundled zip is read with WWW and copied to
                // persistentDataPath/Zip, so that File.OpenRead in UnZipDirectory can open it.
                if (UnityEngine.Application.platform == RuntimePlatform.Android)
                {
                    needMoveZip = true;
                }
            }
            if (unCompress)
            {
                if (needMoveZip)
                {
                    //读zip
                    WWW www = new WWW(srcZip);
                    // Blocks the frame until WWW has read the whole zip.
                    while (!www.isDone)
                    {

                    }
                    string path = Application.persistentDataPath + "/Zip/";
                    // Any older copy folder is deleted and the folder made again, so only this zip
                    // is in it.
                    if (Directory.Exists(path))
                    {
                        Directory.Delete(path, true);
                    }
                    Directory.CreateDirectory(path);
                    //写到可读写目录
                    File.WriteAllBytes(path + "gsx.zip", www.bytes);
                    www.Dispose();
                    srcZip = path + "gsx.zip";
                }
                //解压scrZip到unDir目录
                if (Directory.Exists(unDir))
                {
                    Directory.Delete(unDir, true);
                }
                Directory.CreateDirectory(unDir);

                //开始解压文件
                UnZipDirectory(srcZip, unDir, "ZIP_PASSWORD");
                _managerFlag = UpdateManagrHelper.UpdateManagerFlag.UnCompressExit;
                progressMsg_ = Settings.unCompress;
                showProgress_ = true;
            }
            else
            {
                OnUpdateExitting();
            }
            return;
        });
    }

    /**
	 * string zipFilePath :待解压的Zip文件路径，如"E://ddd//IOS.zip"
	 * string unZipDirectoryPath :解压到的目录，如“E://ddd//TT/"
	 * string Password 解压密码（没有密码传""或null）
	 */
    public void UnZipDirectory(string zipFilePath, string unZipDirectoryPath, string Password)
    {
        // Strips trailing backslashes, so "C:\\data\\lua\\\\" becomes "C:\\data\\lua" before "/"
        // and the entry name are appended.
        while (unZipDirectoryPath.LastIndexOf("\\") + 1 == unZipDirectoryPath.Length)
        {
            unZipDirectoryPath = unZipDirectoryPath.Substring(0, unZipDirectoryPath.Length - 1);
        }
        using (ZipInputStream stream = new ZipInputStream(File.OpenRead(zipFilePath)))
        {
            if (Password != null && Password.Length > 0)
            {
                stream.Password = Password;
            }
            // 解压出来的文件名  
            ZipEntry entry;
            while ((entry = stream.GetNextEntry()) != null)
            {
                // Entries whose resolved path falls outside the target folder, such as "../x.lua",
                // are skipped.
                if (!IsInsideDirectory(unZipDirectoryPath, unZipDirectoryPath + "/" + entry.Name))
                {
                    continue;
                }
                // Folders named in the entry path are made before the file is written, so nested
                // entries such as "a/b/c.lua" open without error.
                string path = Path.GetDirectoryName(entry.Name);
                string fileName = Path.GetFileName(entry.Name);
                if (!string.IsNullOrEmpty(path))
                {
                    Directory.CreateDirectory(unZipDirectoryPath + "/" + path);
                }
                // Entries with no file name only create their folder, and entries whose compressed
                // size is zero are skipped, so no file is written for them.
                if (!string.IsNullOrEmpty(fileName))
                {
                    if (entry.CompressedSize == 0L)
                    {
                        continue;
                    }

                    if (entry.IsDirectory)
                    {
                        path = Path.GetDirectoryName(unZipDirectoryPath + "/" + entry.Name);
                        Directory.CreateDirectory(path);
                    }
                    else
                    {
                        if (!Directory.Exists(unZipDirectoryPath))
                        {
                            Directory.CreateDirectory(unZipDirectoryPath);
                        }
                    }

                    using (FileStream file = File.Create(unZipDirectoryPath + "/" + entry.Name))
                    {
                        // Copies through the shared 2048-byte buffer until Read returns 0 at the
                        // end of the entry.
                        while (true)
                        {
                            int count = stream.Read(buffer, 0, buffer.Length);
                            if (count > 0)
                            {
                                file.Write(buffer, 0, count);
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }
    }
    private byte[] buffer = new byte[2048];

    private static bool IsInsideDirectory(string baseDir, string target)
    {
        // A separator is appended to the root, so "/data/lua2/x" is not taken as inside
        // "/data/lua"; for "/data/lua/../x" the full path is "/data/x", which fails the check.
        string root = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string full = Path.GetFullPath(target);
        return full.StartsWith(root, StringComparison.Ordinal);
    }

    private bool InvalidFiles(string undir, string zipPath)
    {
        return false;
    }

    private bool useHotUpdate;

    /// <summary>
    /// Sets the bar to 0.7 with the loading message, then calls onUpdateExit if a handler is set.
    /// </summary>
    private void OnUpdateExitting()
    {
        progressMsg_ = Settings.loadingResource;
        SetProgressNum(0.7f);
        SetProgressDesc(progressMsg_);
        if (onUpdateExit != null)
        {
            onUpdateExit();
        }
    }

    /// <summary>
    /// 得到前一次的app版本
    /// </summary>
    /// <returns></returns>
    public static string GetPreAppVersion()
    {
        // Returns string.Empty when no version has been saved, which GetAppVersion treats as a
        // first install.
        return PlayerPrefs.GetString(UpdateManagrHelper.APP_VERSION_KEY,string.Empty);
    }

    /// <summary>
    /// 设置当前的app版本
    /// </summary>
    /// <param name="appVersion"></param>
    public static void SetPreAppVersion(string appVersion)
    {
        PlayerPrefs.SetString(UpdateManagrHelper.APP_VERSION_KEY, appVersion);
    }
    
    /* 获取App 版本，用于判断是否需要下载检测 bundles是否需要下载，仅仅进行bundle检测所读取的版本相同
    */
    public static void GetAppVersion(Action<string, string, bool> callback)
    {
        // Reads appVer and resVer from the build config and passes both to the callback, plus
        // whether resVer differs from the stored version.
        LuaFramework.Util.LoadBuildConfig(_versionTextUrl, delegate (Dictionary<string, object> buildConfig)
        {
            string appVer = Util.GetValueInBuildConfig<string>(buildConfig, "appVer");
            string resVer = Util.GetValueInBuildConfig<string>(buildConfig, "resVer");
            //读取当前app版本
            string preVer = GetPreAppVersion();
            // With nothing stored the state is "Initialzie" and an update is reported; otherwise
            // "UpdateNow" or "Common" follows from the compare, so stored "1.0.3" against resVer
            // "1.0.4" reports true.
            if (preVer == string.Empty)
            {
                Util.appVersionState = ("Initialzie");
                //第一次安装
                callback(appVer, resVer, true);
            }
            else
            {
                if (preVer != resVer)
                {
                    Util.appVersionState = ("UpdateNow");
                }
                else
                {
                    Util.appVersionState = ("Common");
                }
                callback(appVer, resVer, preVer != resVer);
            }
            return;
        });
    }

    /* 远程最新版本检测
    */
    public static void CurrentVersionCheck(Action<string, string, bool, string> callback)
    {
    }

    private void SetProgressNum(float percentage)
    {
        // The slider is found lazily and may still be missing, so a missing bar leaves progress
        // unshown.
        if (null != _slider)
        {
            _slider.value = percentage;
        }
    }

    private void SetProgressDesc(string str)
    {
        _text.text = str;
    }

    public string progressMsg_
    {
        get
        {
            return progressMsg;
        }
        set
        {
            progressMsg = value;
        }
    }

    /// <summary>
    /// Looks up "_Slider_01" under the loading panel only while no slider is cached, so the search
    /// is retried on each call until the panel exists.
    /// </summary>
    private Slider _slider
    {
        get
        {
            if (null == slider)
            {
                GameObject gameObject = GameObject.Find(UpdateManagrHelper._loadingPanelUrl);
                if (null != gameObject && null != gameObject.transform)
                {
                    this.slider =  gameObject.transform.Find("_Slider_01").GetComponent<Slider>();
                }
            }
            return slider;
        }
        set
        {
            slider = value;
        }
    }

    /// <summary>
    /// Caches the "_ProgressText" label under the loading panel once it is found; until then each
    /// call searches again.
    /// </summary>
    private Text _text
    {
        get
        {
            if (null == text)
            {
                GameObject gameObject = GameObject.Find(UpdateManagrHelper._loadingPanelUrl);
                if (null != gameObject)
                {
                    this.text = gameObject.transform.Find("_ProgressText").GetComponent<Text>();
                }
            }
            return text;
        }
        set
        {
            text = value;
        }
    }

    /// <summary>
    /// Built on first use from LuaHelper's resource manager, then reused by all confirm dialogs.
    /// </summary>
    private UpdateConfirmManager _UpdateConfirmManager
    {
        get
        {
            if (updateConfirmManager == null)
            {
                updateConfirmManager = new UpdateConfirmManager(LuaHelper.GetResManager());
            }
            return updateConfirmManager;
        }
        set
        {
            updateConfirmManager = value;
        }
    }
}
