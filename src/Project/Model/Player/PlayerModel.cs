/*
 * Holds the player's settings, stats, user and player state, with services and other models
 * injected. Load(PlayerVo) resolves the keys and ids in the player data to objects from the
 * trooper, item and mission models, so those models need their data loaded first. The settings and
 * parameterless loads run once until Reset clears _loaded. Level changes and player loads are
 * announced through the context dispatcher.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Model;
using Assets.Scripts.Core.Model.Vo;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Service.Localization;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.api;
using UnityEngine;
using IMissionModel = Assets.Scripts.Project.Model.Mission.IMissionModel;

namespace Assets.Scripts.Project.Model.Player
{
    [Serializable]
    public class PlayerModel : IPlayerModel, IBasePlayerModel
    {
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher
        {
            get { return _dispatcher; }
            set { _dispatcher = value; }
        }

        [Inject]
        public IMissionModel missionModel
        {
            get { return _missionModel; }
            set { _missionModel = value; }
        }

        [Inject]
        public ITrooperModel trooperModel
        {
            get { return _trooperModel; }
            set { _trooperModel = value; }
        }

        [Inject]
        public IItemModel itemModel
        {
            get { return _itemModel; }
            set { _itemModel = value; }
        }

        [Inject]
        public ILocalizationService localizationService
        {
            get { return _localizationService; }
            set { _localizationService = value; }
        }

        [Inject]
        public IWalletModel walletModel
        {
            get { return _walletModel; }
            set { _walletModel = value; }
        }

        public ISettingsVo Settings { get; set; }
        public ExtraSettingsVo ExtraSettings { get; set; }
        public StatsVo Stats { get; set; }
        public UserVo User { get; set; }
        public PlayerVo Player { get; set; }

        public bool IsNewUser { get; set; }

        public Sprite Photo { get; set; }

        /// <summary>
        /// Only marks the model as loaded. A later Load(SettingsVo) will then return without
        /// storing the settings.
        /// </summary>
        public void Load()
        {
            if (_loaded)
            {
                return;
            }

            _loaded = true;
        }

        public void Load(SettingsVo settings)
        {
            if (_loaded)
            {
                return;
            }

            Settings = settings;

            // PlayerPrefs returns 0 when "UserId" has never been stored, so any non-zero UserId is
            // written on the first load.
            if (PlayerPrefs.GetInt("UserId", 0) != settings.UserId)
            {
                PlayerPrefs.SetInt("UserId", settings.UserId);
            }

            _loaded = true;
        }

        /// <summary>
        /// Not guarded by _loaded, so it always replaces Player, even after the other overloads
        /// have run.
        /// </summary>
        public void Load(PlayerVo player)
        {
            Player = player;

            for (int i = 0; i < Player.UserTroopers.Count; i++)
            {
                Player.UserTroopers[i].Trooper = trooperModel.GetByKey(Player.UserTroopers[i].TrooperKey);
                Player.UserTroopers[i].Init();
            }

            for (int i = 0; i < Player.Inventory.Count; i++)
            {
                // ItemModel.GetByKey returns null for an unknown key, so an inventory entry can
                // end up with no Item.
                Player.Inventory[i].Item = itemModel.GetByKey(Player.Inventory[i].ItemKey);
            }

            for (int i = 0; i < Player.Results.Count; i++)
            {
                Player.Results[i].Level = missionModel.GetLevelById(Player.Results[i].LevelId);
            }

            // Sent after every link is resolved, so listeners read a fully set-up Player.
            dispatcher.Dispatch(PlayerEvent.XpChanged);
            _loaded = true;
        }

        public void Reset()
        {
            // Clearing the flag lets the guarded Load overloads run again after the defaults below
            // are in place.
            _loaded = false;

            Settings = new SettingsVo
            {
                Music = 1f,
                Quality = (short)QualitySettings.GetQualityLevel(),
                Effects = 0.8f,
                Language = "en",
            };

            if (localizationService != null)
            {
                // The service's default language replaces "en" whenever the service has been
                // injected.
                Settings.Language = localizationService.GetDefaultLanguageCode();
            }

            Stats = new StatsVo();
            User = new UserVo();
            Player = new PlayerVo
            {
                UserTroopers = new List<PlayerTrooperVo>(),
                Inventory = new List<InventoryVo>(),
                Wallet = new WalletVo(),
                Results = new List<ResultVo>(),
                Level = 1,
                Xp = 0,
            };

            ExtraSettings = new ExtraSettingsVo();
        }

        /// <summary>
        /// Linear search that returns the first trooper with the key, or null.
        /// </summary>
        private PlayerTrooperVo GetTrooperVoByKey(string key)
        {
            foreach (PlayerTrooperVo playerTrooperVo in Player.UserTroopers)
            {
                if (playerTrooperVo.TrooperKey == key)
                {
                    return playerTrooperVo;
                }
            }

            return null;
        }

        /// <summary>
        /// The trooper key must belong to the player. For an unknown key, the lookup returns null
        /// and the call below throws.
        /// </summary>
        public void TrooperLevelUp(string trooperKey, SkillValueType type)
        {
            PlayerTrooperVo trooperVo = GetTrooperVoByKey(trooperKey);
            trooperVo.UpgradeSkillLevel(type);
        }

        /// <summary>
        /// Sets the level as given, without comparing it to the current one, then dispatches
        /// LevelUp.
        /// </summary>
        public void LevelUp(int level)
        {
            Player.Level = level;

            dispatcher.Dispatch(GamePlayEvent.LevelUp);
        }

        /// <summary>
        /// The injected services are stored in NonSerialized fields, so serializing this
        /// Serializable model leaves them out.
        /// </summary>
        [NonSerialized]
        private IEventDispatcher _dispatcher;
        [NonSerialized]
        private IMissionModel _missionModel;
        [NonSerialized]
        private ITrooperModel _trooperModel;
        [NonSerialized]
        private IItemModel _itemModel;
        [NonSerialized]
        private ILocalizationService _localizationService;
        [NonSerialized]
        private IWalletModel _walletModel;
        private bool _loaded;
    }
}
