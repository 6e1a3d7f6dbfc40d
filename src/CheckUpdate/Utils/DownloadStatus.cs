/*
 * Names download states; none equals zero, the default value of this enum.
 */
namespace CheckUpdate.Utils
{
    public enum DownloadStatus
    {
        none,
        aborted,
        failed,
        timeout,
        started,
        connecting,
        connected,
        downloading,
        complete,
        success
    }
}
