/*
 * Config contract with Init, typed config lookup by type alone or by type plus an ID string, a
 * reset, and an OnChanged signal.
 */
using UnityEngine.Events;

namespace CalsaLio.Config
{
    public interface IConfigService
    {
        OnConfigChangeSignal OnChanged { get; }
        
        void Init();
        
        T GetConfig<T>() where T : AbstractConfig;

        T GetConfig<T>(string configID) where T : AbstractConfig;

        void ResetConfigs();
    }
}
