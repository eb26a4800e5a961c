/*
 * Holds game tuning: per-level XP thresholds, a score-per-type table, a revive cost and the
 * infinite-mode point values. These come either from the PlayerData resource asset or from a
 * ConfigInitVo. Both Load overloads build the threshold list, dispatch PlayerEvent.XpChanged, then
 * fill the score table and set the loaded flag. Once a Load succeeds, further Load calls return at
 * once until Reset clears the flag. The XP queries compare the injected player's Level and Xp
 * against the threshold list, and UpdateXp changes the player and dispatches XpChanged again so
 * listeners can re-read progress.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.InfiniteLevel;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Vo;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Config
{
    public class ConfigModel : IConfigModel
    {
        [Inject]
        public IPlayerModel playerModel { get; set; }

        [NonSerialized] private IEventDispatcher _dispatcher;

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher
        {
            get { return _dispatcher; }
            set { _dispatcher = value; }
        }

        private Dictionary<ScoreType, int> _scoreMultiplier;
        private List<UpgradeVo> _upgradeVos;
        public int GetReviveCost { get; private set; }

        private bool _loaded;
        private ConfigInitVo _configInitVo;

        public ConfigModel()
        {
        }

        public void Load()
        {
            if (_loaded)
            {
                return;
            }

            _scoreMultiplier = new Dictionary<ScoreType, int>();
            PlayerDataObject playerDataObject = Resources.Load<PlayerDataObject>("PlayerData");

            _configInitVo = new ConfigInitVo()
            {
                ComboPoint = playerDataObject.ComboPoint,
                DeathCivilPoint = playerDataObject.DeathCivilPoint,
                DeathTruckPoint = playerDataObject.DeathTruckPoint,
                KillPoint = playerDataObject.KillPoint
            };
            
            // This path leaves GetReviveCost unchanged; only the ConfigInitVo overload sets it.
            _upgradeVos = playerDataObject.List;


            // With no thresholds the method returns early: no XpChanged event, an empty score
            // table and _loaded still false, so a later Load call runs again.
            if (_upgradeVos.Count == 0)
            {
                Debug.LogWarning(("No player upgrade found!"));
                return;
            }

            // Listeners hear XpChanged before the score table is filled, so anything they call
            // during the event must not rely on GetScoreByType.
            dispatcher.Dispatch(PlayerEvent.XpChanged);

            foreach (var scoreMultipliers in playerDataObject.ScoreMultipliers)
            {
                // Dictionary.Add throws ArgumentException if two entries share a ScoreType,
                // leaving _loaded false.
                _scoreMultiplier.Add(scoreMultipliers.Type, scoreMultipliers.Score);
            }

            _loaded = true;
        }

        public void Load(ConfigInitVo configInitVo)
        {
            if (_loaded)
            {
                return;
            }

            _configInitVo = new ConfigInitVo();

            _configInitVo = configInitVo;
            GetReviveCost = configInitVo.ReviveCost;
            _upgradeVos = new List<UpgradeVo>();

            // Each threshold keeps only its Xp, and index i becomes the value read when the
            // player's Level equals i.
            for (int i = 0; i < configInitVo.XpList.Count; i++)
            {
                UpgradeVo upgradeVo = new UpgradeVo()
                {
                    Xp = configInitVo.XpList[i].Xp
                };
                _upgradeVos.Add(upgradeVo);
            }

            dispatcher.Dispatch(PlayerEvent.XpChanged);

            _scoreMultiplier = new Dictionary<ScoreType, int>();
            foreach (var scoreMultipliers in configInitVo.ScoreList)
            {
                _scoreMultiplier.Add(scoreMultipliers.Type, scoreMultipliers.Score);
            }

            _loaded = true;
        }

        /// <summary>
        /// Returns the XP total that ends the current level, read at index Level. Example: with 5
        /// thresholds, levels 0 to 4 read a value, while level 5 or above logs a warning and
        /// returns int.MaxValue.
        /// </summary>
        public int GetRequiredXp()
        {
            if (_upgradeVos.Count <= playerModel.Player.Level)
            {
                Debug.LogWarning(("Player level is too much. " + playerModel.Player.Level + " - " +
                                  _upgradeVos.Count));
                return int.MaxValue;
            }

            return _upgradeVos[playerModel.Player.Level].Xp;
        }

        public int GetPreLevelXp()
        {
            if (playerModel.Player.Level <= 1)
            {
                return 0;
            }

            // Level 2 reads index 1, which is the XP threshold of the level before the current
            // one.
            int preLevel = playerModel.Player.Level - 1;

            if (_upgradeVos.Count <= preLevel)
            {
                Debug.LogWarning(("Player level is too much. " + playerModel.Player.Level + " - " +
                                  _upgradeVos.Count));
                return 0;
            }

            return _upgradeVos[preLevel].Xp;
        }

        /// <summary>
        /// A level of -1 means no level change; otherwise it is passed to playerModel.LevelUp.
        /// XpChanged is dispatched in both cases.
        /// </summary>
        public void UpdateXp(float xp, int level)
        {
            playerModel.Player.Xp += xp;
            
            if (level != -1)
            {
                playerModel.LevelUp(level);
            }

            dispatcher.Dispatch(PlayerEvent.XpChanged);
        }


        /// <summary>
        /// Progress through the current level on a 0 to 100 scale; Player.Xp is a float, so the
        /// division keeps fractions. Example: previous threshold 100, required 300 and Xp 200 give
        /// (200 - 100) / (300 - 100) * 100 = 50.
        /// </summary>
        public float GetCurrentXpPercentage()
        {
            int preLevelXp = GetPreLevelXp();
            int requiredLevelXp = GetRequiredXp();
            return ((playerModel.Player.Xp - preLevelXp) / (requiredLevelXp - preLevelXp) * 100);
        }


        public int GetScoreByType(ScoreType type)
        {
            // Throws KeyNotFoundException for a type missing from the table, including before any
            // successful Load.
            return _scoreMultiplier[type];
        }

        /// <summary>
        /// Copies the four point values into a new object, so callers can change it without
        /// touching the config.
        /// </summary>
        public InfiniteScoreVo GetInfiniteScoreData()
        {
            return new InfiniteScoreVo()
            {
                ComboPoint = _configInitVo.ComboPoint,
                DeathCivilPoint = _configInitVo.DeathCivilPoint,
                DeathTruckPoint = _configInitVo.DeathTruckPoint,
                KillPoint = _configInitVo.KillPoint
            };
        }

        /// <summary>
        /// Empties the tables in place and clears _loaded so the next Load runs again;
        /// _configInitVo and GetReviveCost keep their old values until then.
        /// </summary>
        public void Reset()
        {
            if (_scoreMultiplier != null)
            {
                _scoreMultiplier.Clear();
            }

            if (_upgradeVos != null)
            {
                _upgradeVos.Clear();
            }

            _loaded = false;
        }
    }
}
