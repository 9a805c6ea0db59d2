/*
 * Declares two contracts: a bonus item model that gives bonus data, collects its item and checks
 * one item by CustomizationID, and a bonuses model that checks an item across all bonuses.
 */
using CalsaLio.API;
using CalsaLio.Economy.Bonuses.RetentionBonus.Data;

namespace CalsaLio.Economy.Bonuses.Api
{
    public interface IBonusItemModel
    {
        void Init();
        IBonusData GetBonusData();
        void CollectItem();
        bool IsItemInBonus(CustomizationID id);
    }

    public interface IBonusesModel
    {
        bool IsItemInBonuses(CustomizationID id);
    }
}
