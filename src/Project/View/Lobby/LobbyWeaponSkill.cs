/*
 * Holds a skill type and a weapon key for one weapon skill entry.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Project.Enums;

namespace Assets.Scripts.Project.View.Lobby
{
    public class LobbyWeaponSkill : MonoBehaviour
    {
        public SkillType SkillType;
        public string weaponKey;
    }
}
