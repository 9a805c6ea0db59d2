/*
 * Lists developer setting keys; SoftCurrencyValue is the only one, at zero.
 */
namespace CalsaLio.Development.API
{
    public enum DevKeys
    {
        SoftCurrencyValue = 0
    }
}
