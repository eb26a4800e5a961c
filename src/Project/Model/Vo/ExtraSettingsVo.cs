/*
 * Settings data that holds only whether the tutorial is completed.
 */
using UnityEngine;

namespace Assets.Scripts.Project.Model.Vo
{
    [System.Serializable]
    public class ExtraSettingsVo
    {
        public bool TutorialCompleted { get; set; }
    }
}
