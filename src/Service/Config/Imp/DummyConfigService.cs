/*
 * In-memory config service. Load raises ConfigEvent.DataReady at once, and each getter casts the
 * value stored under its key in the dictionary given to SetDefaults.
 */
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Assets.Scripts.Service.Config.Imp
{
    public class DummyConfigService : IConfigService
    {
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        public string GetStringValue(string key)
        {
            // SetDefaults must run first. An unknown key throws KeyNotFoundException, and a value
            // of another type throws InvalidCastException; for example, a boxed double read
            // through GetFloatValue fails.
            return (string) _list[key];
        }

        public int GetIntValue(string key)
        {
            return (int) _list[key];
        }

        public bool GetBoolValue(string key)
        {
            return (bool) _list[key];
        }

        public float GetFloatValue(string key)
        {
            return (float) _list[key];
        }

        public void Load()
        {
            dispatcher.Dispatch(ConfigEvent.DataReady);
        }

        private Dictionary<string, object> _list;

        public void SetDefaults(Dictionary<string, object> list)
        {
            // Keeps the caller's dictionary itself, so later changes to it are seen by the
            // getters.
            _list = list;
        }
    }
}
