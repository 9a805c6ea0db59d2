/*
 * Declares a factory contract whose Create call returns one new item; TItem is covariant, so a
 * factory of a derived type can serve where a base-type factory is expected.
 */
namespace BravoVio.DuneRacer.Common.Factories
{
    public interface IItemFactory<out TItem>
    {
        TItem Create();
    }
}
