/*
 * Lists the outcomes of a shown ad, finished, skipped or failed, each with a fixed integer value.
 */
namespace CalsaLio.Ads.API.Data
{
    public enum AdResult
    {
        Finished = 0,
        Skipped = 1,
        Failed = 2
    }
}
