/*
 * Shows or hides the captain marker by switching the Icon object on or off; Icon must be assigned.
 */
using UnityEngine;

namespace Assets.Scripts.Project.Behaviour
{
    /// <summary>
    /// Marker above the captain's head.
    /// </summary>
    public class CaptainIconView : MonoBehaviour
    {
        public GameObject Icon;

        public void Show()
        {
            Icon.SetActive(true);
        }

        public void Hide()
        {
            Icon.SetActive(false);
        }
    }
}
