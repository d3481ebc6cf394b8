/*
 * Status values for ads and casting, and the delegate that reports an ad's new status.
 */
namespace RadioTvModel.Interfaces
{
    public enum StatusAd
    {
        Loading,
        Loaded,
        Displaying,
        Error
    }

    public delegate void StatusAdChangedEventDelegate(StatusAd status);

    public enum StatusCast
    {
        Disconnected,
        Connecting,
        Connected
    }
}
