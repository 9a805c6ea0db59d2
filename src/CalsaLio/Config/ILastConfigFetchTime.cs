/*
 * Contract that exposes the last config fetch time as a string.
 */
namespace CalsaLio.Config
{
    public interface ILastConfigFetchTime
    {
        string Value { get; }
    }
}
