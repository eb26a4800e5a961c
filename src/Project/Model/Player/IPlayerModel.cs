/*
 * Extends IBasePlayerModel with the player's stats, extra settings, PlayerVo record, new-user flag
 * and photo sprite. It adds account and trooper level-ups and three Load overloads: with defaults,
 * from a PlayerVo, or from a SettingsVo.
 */
using Assets.Scripts.Core.Model;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Enums;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Player
{
    public interface IPlayerModel : IBasePlayerModel
    {
        StatsVo Stats { get; set; }
        ExtraSettingsVo ExtraSettings { get; set; }
        PlayerVo Player { get; set; }
        bool IsNewUser { get; set; }
        Sprite Photo { get; set; }
        void LevelUp(int level);
        void TrooperLevelUp(string trooperKey, SkillValueType type);
        void Load();
        void Load(PlayerVo player);
        void Load(SettingsVo settings);
    }
}
