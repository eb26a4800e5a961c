/*
 * Declares the per-session state shared across gameplay: the level camera, the run, pause and
 * finish flags, consumable counts, gains in coins, bullets, score and medals, kill tallies, revive
 * data, combos and the infinite-mode finish reply. Most flags and counters use the anti-cheat
 * ObscuredBool and ObscuredInt types, which keep values masked in memory and convert implicitly to
 * and from bool and int. The kill counts, FinishTime and NextReviveCost are plain int.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Model;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Services.Vo.Response;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace Assets.Scripts.Project.Model
{
    public interface IGameModel : IBaseGameModel
    {
        Camera LevelCamera { get; set; }
        ObscuredBool LevelRunning { get; set; }
        ObscuredBool LevelCameraReady { get; set; }
        ObscuredBool DraggerRunning { get; set; }
        ObscuredBool LevelUp { get; set; }
        ObscuredBool ShowActiveSellectTrooper { get; set; }
        ObscuredInt GrenadeCount { get; set; }
        ObscuredInt MissileCount { get; set; }
        PurchaseType RecomendedCurrencyType { get; set; }
        ObscuredInt TeamCount { get; set; }
        ObscuredInt MedalCount { get; set; }
        ObscuredInt BulletCount { get; set; }
        ObscuredInt GainedBullet { get; set; }
        ObscuredInt GainedCoin { get; set; }
        List<int> MedalIndexList { get; set; }
        ObscuredInt GainedScore { get; set; }
        ObscuredInt GainedMedal { get; set; }
        ObscuredInt StarCount { get; set; }
        ObscuredBool ReviveUsed { get; set; }
        ObscuredBool AdActive { get; set; }
        string SuccessLevel { get; set; }
        bool IsPaused { get; set; }
        bool IsFinished { get; set; }
        AssignedTrooperVo LastDeadTrooperVo { get; set; }
        int NextReviveCost { get; set; }
        GameType GameType { get; set; }
        List<ComboVo> ComboList { get; set; }
        int DeadEnemyCount { get; set; }
        int DeadCivilCount { get; set; }
        int FinishTime { get; set; }
        int DeadTruckCount { get; set; }
        FailType FailType { get; set; }
        /// <summary>
        /// Holds the InfiniteLevelFinishResponseVo received when an infinite level finishes.
        /// </summary>
        InfiniteLevelFinishResponseVo InfiniteFinishVo { get; set; }
    }
}
