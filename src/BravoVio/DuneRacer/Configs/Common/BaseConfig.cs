/*
 * Base for config assets that can overwrite their serialized fields from a JSON string at runtime.
 */
using UnityEngine;

namespace BravoVio.DuneRacer.Configs.Common
{
    public class BaseConfig : ScriptableObject
    {
        public void ApplyJson(string json)
        {
            // Null or empty JSON leaves the config untouched; FromJsonOverwrite keeps fields
            // absent from the JSON.
            if(string.IsNullOrEmpty(json))
            {
                return;
            }

            JsonUtility.FromJsonOverwrite(json, this);
            Debug.LogFormat($"[Config] Json applied to config successfully.");
        }
    }
}
