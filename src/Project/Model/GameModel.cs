/*
 * Holds the mutable state of one level run: camera, gained coins, bullets, medals and score, kill
 * and death tallies, combo records, revive and finish status, and the game type. Most values are
 * ObscuredInt or ObscuredBool from the anti-cheat library. These keep values encoded in memory and
 * convert implicitly to and from int and bool. Reset restores the per-run defaults and also resets
 * the mission model's current level, so it is the call that separates one run from the next.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Model;
using Assets.Scripts.Project.Entity.Enemy.InfiniteBase;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Services.Vo.Response;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Audio;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Project.Model
{
    /// <summary>
    /// A serializable combo record with a meta key, a count and points; GameModel.ComboList holds
    /// these.
    /// </summary>
    [Serializable]
    public class ComboVo
    {
        public int MetaKey;
        public int Count;
        public int Point;
    }

    public class GameModel : IGameModel
    {
        [Inject]
        public IItemModel itemModel { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }
        
        [Inject]
        public IInventoryModel inventoryModel { get; set; }
        
        public bool IsPaused { get; set; }

        public Camera LevelCamera { get; set; }

        public ObscuredInt GrenadeCount { get; set; }
        public ObscuredInt MissileCount { get; set; }

        private ObscuredInt _gainedScore;

        public ObscuredBool LevelRunning { get; set; }
        public ObscuredBool ShowActiveSellectTrooper { get; set; }
        public ObscuredBool DraggerRunning { get; set; }
        public ObscuredBool LevelCameraReady { get; set; }
        public ObscuredInt TeamCount { get; set; }
        public ObscuredInt MedalCount { get; set; }
        public ObscuredInt BulletCount { get; set; }
        public ObscuredInt GainedBullet { get; set; }
        public ObscuredInt GainedCoin { get; set; }
        /// <summary>
        /// Null until the first Reset, like ComboList.
        /// </summary>
        public List<int> MedalIndexList { get; set; }

        public ObscuredInt GainedScore
        {
            get { return _gainedScore; }
            set { _gainedScore = value; }
        }

        public ObscuredInt GainedMedal { get; set; }
        public ObscuredInt StarCount { get; set; }
        public ObscuredBool ReviveUsed { get; set; }
        public ObscuredBool AdActive { get; set; }
        public string SuccessLevel { get; set; }
        public ObscuredBool LevelUp { get; set; }
        public AudioMixer Mixer { get; set; }

        public PurchaseType RecomendedCurrencyType { get; set; }

        public bool IsFinished { get; set; }
        public AssignedTrooperVo LastDeadTrooperVo { get; set; }
        public int NextReviveCost { get; set; }
        public GameType GameType { get; set; }
        public List<ComboVo> ComboList { get; set; }
        public int ComboCount { get; set; }
        public int DeadEnemyCount { get; set; }
        public int DeadCivilCount { get; set; }
        public int FinishTime { get; set; }
        public int DeadTruckCount { get; set; }
        public FailType FailType { get; set; }
        public InfiniteLevelFinishResponseVo InfiniteFinishVo { get; set; }

        /// <summary>
        /// IsPaused, GrenadeCount, MissileCount, ShowActiveSellectTrooper, AdActive, SuccessLevel,
        /// LevelUp, Mixer, LastDeadTrooperVo, GameType, FailType and InfiniteFinishVo are not
        /// touched here, so they keep their values across a Reset.
        /// </summary>
        public void Reset()
        {
            LevelCamera = null;

            RecomendedCurrencyType = PurchaseType.Coin;

            missionModel.ResetCurrentLevel();

            // New lists rather than Clear, so a list a caller still holds from the previous run is
            // left as it was.
            MedalIndexList = new List<int>();
            LevelRunning = false;
            TeamCount = 0;
            MedalCount = 0;
            BulletCount = 0;
            LevelCameraReady = false;
            DraggerRunning = false;
            GainedBullet = 0;
            GainedCoin = 0;
            GainedMedal = 0;
            GainedScore = 0;
            StarCount = 0;
            ReviveUsed = false;
            IsFinished = false;
            ComboCount = 0;
            DeadCivilCount = 0;
            DeadEnemyCount = 0;
            FinishTime = 0;
            NextReviveCost = 0;
            DeadTruckCount = 0;
            ComboList = new List<ComboVo>();
        }
    }
}
