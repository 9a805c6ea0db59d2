/*
 * Contract for developer buttons, with an IsActive flag and a Show call.
 */
namespace CalsaLio.Development.Implementation.DevButtons
{
    public interface IDevButtons
    {
        bool IsActive { get; }
        void Show();
    }
}
