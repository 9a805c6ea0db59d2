// Stand-ins for the publisher's SDK types that the game and the SDK contracts in src/CalsaLio name.
// The signal and data types are only named by those contracts: they are declared and hold nothing.
using UnityEngine;

namespace CalsaLio.API
{
    [System.Serializable]
    public struct CustomizationID
    {
        public string categoryID;
        public string itemID;

        public CustomizationID(string categoryID, string itemID)
        {
            this.categoryID = categoryID;
            this.itemID = itemID;
        }
    }
}

namespace CalsaLio.Config
{
    /// <summary>A config asset of the game that the SDK loads and hands out through HApi.Utils.</summary>
    public abstract class AbstractConfig : ScriptableObject
    {
    }

    public class OnConfigChangeSignal { }
}

namespace CalsaLio.GameplayUI
{
    /// <summary>The SDK's pause button: it hides and comes back after a delay.</summary>
    public class PauseButton : MonoBehaviour
    {
        public bool IsShown { get; private set; } = true;

        public void Hide(bool immediately)
        {
            StopAllCoroutines();
            IsShown = false;
        }

        public void Show(float delay)
        {
            StartCoroutine(ShowAfter(delay));
        }

        private System.Collections.IEnumerator ShowAfter(float delay)
        {
            yield return new WaitForSeconds(delay);
            IsShown = true;
        }
    }
}

namespace CalsaLio.Ads.API.Signals { public class OnAdCompleteSignal { } }
namespace CalsaLio.Ads.API.Data { public class AdResultData { } public class AdShowData { } }
namespace CalsaLio.Analytics { public class AnalyticsEvent { } public class MonetizationAnalyticsEvent { } }
namespace CalsaLio.Auth { public class OnAuthenticateSignal { } }
namespace CalsaLio.Challenges.API.Models { public class ChallengeData { } }
namespace CalsaLio.Economy.Bonuses.RetentionBonus.Data { public interface IBonusData { } }
namespace CalsaLio.Economy.Currency { public class OnSoftCurrencySignal { } }
namespace CalsaLio.Economy.Customization
{
    public class OnCustomizationUnlockedSignal { }
    public class OnCustomizationActivatedSignal { }
    public class OnCustomizationUnlockFailedSignal { }
    public class CustomizationItemData { }
}
