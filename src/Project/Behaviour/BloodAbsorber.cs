using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Project.Behaviour
{
    /// <summary>
    /// Lets a blood decal left on the ground soak away: after Delay seconds it shrinks to nothing
    /// over Duration seconds and is hidden.
    /// </summary>
    public class BloodAbsorber : MonoBehaviour
    {
        public float Delay = 10f;
        public float Duration = 4f;

        public void Init()
        {
            var projector = GetComponent<ShadowProjector>();
            if (projector == null)
                return;
            DOTween.To(() => projector.ShadowSize, x => projector.ShadowSize = x, 0f, Duration)
                .SetDelay(Delay)
                .OnComplete(() => gameObject.SetActive(false));
        }
    }
}
