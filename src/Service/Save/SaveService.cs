/*
 * Keeps one save as a single JSON string under one PlayerPrefs key and loads it back into a
 * template player model. SetTemplate must be called before LoadData. LoadData overwrites each
 * template part only where the save holds a non-null value for it. It then dispatches
 * SaveEvent.DataReady one frame later, through a coroutine on the context view. SaveGame writes
 * all five parts at once and flushes PlayerPrefs.
 */
using System.Collections;
using Assets.Scripts.Core.Model.Vo;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Vo;
using Newtonsoft.Json;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Service.Save
{
    /// <summary>
    /// Stores the player's settings, stats, user and player data as JSON in PlayerPrefs.
    /// </summary>
    public class SaveService : ISaveService
    {
        private const string SaveKey = "SaveData";

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        /// <summary>
        /// With ReferenceLoopHandling.Ignore, a property that points back to an object already
        /// being written is skipped instead of throwing.
        /// </summary>
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            // Settings is declared as an interface, so its concrete type is written with it.
            TypeNameHandling = TypeNameHandling.Auto,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        private IPlayerModel _template;

        public void SetTemplate(IPlayerModel template)
        {
            _template = template;
        }

        /// <summary>
        /// Without a save the template keeps its own values. DataReady goes out on the next
        /// frame, after the caller has retained.
        /// </summary>
        public void LoadData()
        {
            var json = PlayerPrefs.GetString(SaveKey, string.Empty);
            if (!string.IsNullOrEmpty(json))
            {
                // JSON that does not parse makes this call throw, and DataReady is then never
                // dispatched.
                var data = JsonConvert.DeserializeObject<SaveData>(json, Settings);
                // A part missing from the JSON deserializes as null and keeps the template's own
                // value.
                _template.Settings = data.Settings ?? _template.Settings;
                _template.ExtraSettings = data.ExtraSettings ?? _template.ExtraSettings;
                _template.Stats = data.Stats ?? _template.Stats;
                _template.User = data.User ?? _template.User;
                _template.Player = data.Player ?? _template.Player;
            }

            // The coroutine runs on the ContextView component, so the context view object must
            // carry one.
            contextView.GetComponent<ContextView>().StartCoroutine(DispatchReady());
        }

        private IEnumerator DispatchReady()
        {
            yield return null;
            dispatcher.Dispatch(SaveEvent.DataReady);
        }

        public T GetData<T>()
        {
            // Returns the template itself, cast to T. A T that the template does not implement
            // throws InvalidCastException. With no template set, a reference type T gives null.
            return (T) _template;
        }

        public void SaveGame(IPlayerModel model)
        {
            var data = new SaveData
            {
                Settings = model.Settings,
                ExtraSettings = model.ExtraSettings,
                Stats = model.Stats,
                User = model.User,
                Player = model.Player
            };
            // Replaces the whole previous save, since every part is always written.
            PlayerPrefs.SetString(SaveKey, JsonConvert.SerializeObject(data, Settings));
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Newtonsoft uses these field names as the JSON keys, so renaming a field makes existing
        /// saves load that part as null.
        /// </summary>
        private class SaveData
        {
            public ISettingsVo Settings;
            public ExtraSettingsVo ExtraSettings;
            public StatsVo Stats;
            public UserVo User;
            public PlayerVo Player;
        }
    }
}
