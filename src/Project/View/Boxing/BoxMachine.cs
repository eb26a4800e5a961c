using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Project.View.Boxing
{
    /// <summary>
    /// The punching machine in the lobby: counts its score display up and plays the hit.
    /// </summary>
    public class BoxMachine : MonoBehaviour
    {
        public TextMeshPro ScoreText;
        public Animator Animator;

        /// <summary>
        /// Counts the display from one value to another over duration seconds, after delay
        /// seconds.
        /// </summary>
        public void Animate(int from, int to, float duration, float delay)
        {
            var counter = from;
            ScoreText.text = from.ToString();
            DOTween.To(() => counter, x => counter = x, to, duration)
                .SetDelay(delay)
                .OnUpdate(() => ScoreText.text = counter.ToString());
        }

        public void HitBox()
        {
            Animator.SetTrigger("Hit");
        }
    }
}
