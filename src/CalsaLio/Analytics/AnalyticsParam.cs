/*
 * Holds the parameter key names for analytics events as string constants, so every caller spells
 * each key the same way.
 */
namespace CalsaLio.Analytics
{
    /// <summary>
    /// Static params names for events.
    /// </summary>
    public static class AnalyticsParam
    {
        /// <summary>
        /// These are const, so C# copies each value into the calling assemblies at compile time;
        /// after changing a value, rebuild those callers or they keep sending the old key name.
        /// </summary>
        public const string SKU = "sku";
        public const string ID = "id";
        /// <summary>
        /// AnalyticsValue.IDType holds the offline, online and facebook strings that pair with this
        /// key.
        /// </summary>
        public const string ID_TYPE = "id_type";
        public const string SESSIONS = "sessions";
        public const string AVATAR_ID = "avatar_id";
        public const string NICKNAME = "nickname";
        public const string ONLINE = "online";
        public const string CHIPS = "chips";           // hard currency
        public const string BEST_SCORE = "best_score";
        public const string TAPS = "taps";
        public const string GAMES = "games";
        public const string CHIPS_ADDED = "chips_added";      // hard currency added
        public const string CHIPS_SPENT = "chips_spent";      // hard currency spent
        public const string GIFTS_CLAIMED = "gifts_claimed";
        public const string ADS_STATUS = "ads_status";
        public const string REWARDS = "rewards";
        public const string LEVEL = "level";
        public const string STAGE = "stage";
        public const string CHALLENGE_ID = "challenge_id";
        public const string CHALLENGE_N = "challenge_n";

    }
}
