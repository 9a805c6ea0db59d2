using BravoVio.DuneRacer.Configs.Common;
using UnityEngine;

namespace BravoVio.DuneRacer.Configs.Gameplay.Paths.Groups
{
    [CreateAssetMenu(menuName = "Dorrania/Config/Gameplay/Paths/Groups/GroupConfig")]
    public class GroupConfig : BaseConfig, IGroupConfig
    {
        #region Editor
        
        [SerializeField] private int group;
        [SerializeField] private int interval;
        [SerializeField] private int maxCount;

        #endregion

        public int Group => group;
        public int Interval => interval;
        public int MaxCount => maxCount;

        #region Editor Only

#if UNITY_EDITOR

        public const string GroupPropertyName = nameof(group);
        public const string IntervalPropertyName = nameof(interval);
        public const string MaxCountPropertyName = nameof(maxCount);

#endif

        #endregion
    }
}
