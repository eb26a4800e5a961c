/*
 * Pulses a marker in a loop and lets it be hidden or shown: each cycle waits 1 s, shrinks to 0.8
 * over 0.3 s, springs back over 1 s and restarts after 2.3 s.
 */
using JetBrains.Annotations;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Project.View.Lobby
{
    public class Marker : MonoBehaviour
    {
        // Use this for initialization
        [UsedImplicitly]
        void Start()
        {
            Animate();
        }

        private void Animate()
        {
            transform.DOScale(Vector3.one * .8f, .3f).SetEase(Ease.InQuad).SetDelay(1f);
            transform.DOScale(Vector3.one, 1f).SetEase(Ease.OutElastic).SetDelay(1.3f).OnComplete(Animate);
        }

        public void Close()
        {
            // Killing running tweens first keeps the pulse loop from restarting after the marker
            // shrinks.
            transform.DOKill();
            transform.DOScale(Vector3.zero, .3f).SetEase(Ease.InBack);
        }

        public void Open()
        {
            transform.DOKill();
            transform.DOScale(Vector3.one, .9f).SetEase(Ease.OutBack).SetDelay(.9f).OnComplete(Animate);
        }
    }
}
