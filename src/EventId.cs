/// <summary>
/// Stages of the content update, in the order UpdateManager raises them; FailedRequests may come
/// whenever a request fails.
/// </summary>
public enum EventId
{
    Updating,
    DownloadUptodate,
    DownloadReady,
    TransferBegin,
    TransferEnd,
    DownloadFinished,
    ApplyCheck,
    ApplyReady,
    PatchBegin,
    PatchEnd,
    ApplyFinished,
    ApplyFailed,
    FailedRequests
}
