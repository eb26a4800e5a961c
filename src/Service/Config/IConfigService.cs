using System.Collections.Generic;

namespace Assets.Scripts.Service.Config
{
    /// <summary>
    /// Remote configuration values by key; Load dispatches ConfigEvent.DataReady.
    /// </summary>
    public interface IConfigService
    {
        string GetStringValue(string key);
        int GetIntValue(string key);
        bool GetBoolValue(string key);
        float GetFloatValue(string key);
        void Load();
        void SetDefaults(Dictionary<string, object> list);
    }
}
