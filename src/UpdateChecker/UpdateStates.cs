/*
 * Update results: usOk is zero, failures are positive, unknown and abort negative.
 */
namespace UpdateChecker
{
    public enum UpdateStates
    {
        usUnknown = -2,
        usAbort = -1,
        usOk,
        usVersionInvalid,
        usDownloadCreateFailed,
        usDownloadFileFailed,
        usUpdateFileError,
        usModifySqlExcept
    }
}
