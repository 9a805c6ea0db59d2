/*
 * Single-method contract for clearing an object's data.
 */
namespace CalsaLio.Analytics
{
    public interface IClearData
    {
        void ClearData();
    }
}
