/*
 * Contract for logging general analytics events and monetization events.
 */
namespace CalsaLio.Analytics
{
    public interface IAnalyticsService
    {
        void LogEvent(AnalyticsEvent e);
        void LogMonetizationEvent(MonetizationAnalyticsEvent e);
    }
}
