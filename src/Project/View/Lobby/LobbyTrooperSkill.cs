/*
 * Holds references for one skill entry: its type, fill image, bonus and level labels, and an info
 * object.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Project.Enums;
using TMPro;

namespace Assets.Scripts.Project.View.Lobby
{
    public class LobbyTrooperSkill : MonoBehaviour
    {
        public SkillType SkillType;

        public Image FillImage;
        public TextMeshProUGUI BonusPower;
        public TextMeshProUGUI LevelLabel;

        public GameObject Info;
    }
}
