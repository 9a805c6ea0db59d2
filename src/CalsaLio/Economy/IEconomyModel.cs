/*
 * Economy contract with two parts. The soft currency part has a settable value, a change signal
 * and icons. The customization part handles items keyed by CustomizationID, which can be unlocked,
 * activated and looked up, with signals for unlock, activation and failed unlock.
 */
using CalsaLio.API;
using CalsaLio.Economy.Currency;
using CalsaLio.Economy.Customization;
using UnityEngine;

namespace CalsaLio.Economy
{
    public interface IEconomyModel
    {
        OnSoftCurrencySignal OnSoftCurrency { get; }
        OnCustomizationUnlockedSignal OnCustomizationUnlocked { get; }
        OnCustomizationActivatedSignal OnCustomizationActivated { get; }
        OnCustomizationUnlockFailedSignal OnCustomizationUnlockFailed { get; }

        int SoftCurrency { get; set; }
        Sprite SoftCurrencyIcon { get; }
        Sprite SoftCurrencyHighResIcon { get; }

        void Init();

        bool HasCustomizationItems();

        void SetActiveCustomizationItem(CustomizationID id);

        /// <summary>
        /// Takes a category string rather than a CustomizationID, so each category has its own
        /// active item ID.
        /// </summary>
        string GetActiveCustomizationItemID(string category);

        void UnlockCustomizationItem(CustomizationID id);
        
        bool IsCustomizationItemUnlocked(CustomizationID id);

        CustomizationItemData GetCustomizationItem(CustomizationID id);
        Sprite GetCustomizationIcon(CustomizationID id);
    }   
}
