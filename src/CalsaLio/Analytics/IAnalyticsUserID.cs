/*
 * Read-only contract for an analytics user ID string.
 */
namespace CalsaLio.Analytics
{
    public interface IAnalyticsUserID
    {
        string UserId { get; }
    }
}
