using BundleSolutionSDK;
using UnityEngine;

/// <summary>
/// Runs the content update: makes the UpdateManager over MyHttp, drives its download in a
/// coroutine and raises each stage through onUpdateEvent.
/// </summary>
public class UpdateLogic : MonoBehaviour
{
    public delegate void OnUpdateEvent(EventId id, UpdateManager updateManager);
    public event OnUpdateEvent onUpdateEvent;

    public UpdateManager updateManager_;
    public bool updatesAvailable_;
    public bool playAfterApplied_;
    /// <summary>
    /// When set, a finished download is not applied at once (UpdateManagrHelper reads it).
    /// </summary>
    public bool downloadBackground_;

    /// <summary>
    /// urls is the base URL the list file and the files are fetched under; it ends with '/'.
    /// </summary>
    public void StartInitializes(string urls)
    {
        updateManager_ = new UpdateManager(new MyHttp(), urls, (id, manager) => onUpdateEvent(id, manager));
        DownLoadBegin();
    }

    public void InitVariables()
    {
        updatesAvailable_ = false;
        playAfterApplied_ = false;
        updateManager_.bytesDownloaded = 0;
    }

    public void DownLoadBegin()
    {
        StartCoroutine(updateManager_.Download());
    }

    public void CtrlWait()
    {
        updateManager_.wait_ = true;
    }

    public void CtrlContinue()
    {
        updateManager_.wait_ = false;
    }
}
