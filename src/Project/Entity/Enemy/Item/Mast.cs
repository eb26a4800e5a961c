/*
 * Destructible that dies in one call. Dead marks it destroyed, swaps in DestroyedMesh and disables
 * its colliders. It then dispatches Explode, plays each effect with its sound, damages nearby
 * objects and starts the smoke a second later.
 */
using System.Collections;
using Assets.Scripts.Project.Entity.Trooper;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Enemy.Item
{
    public class Mast : Destructible, IMortal
    {
        public Mesh DestroyedMesh;
        public ParticleSystem SmokeEffect;

        private IEnumerator Explode()
        {
            // Scaled time, so the smoke waits while the game is paused.
            yield return new WaitForSeconds(1f);

            SmokeEffect.Play();
        }

        public void Dead(bool isBullet = false)
        {
            _isDestroyed = true;
            Model.mesh = DestroyedMesh;
            Deactivate();

            dispatcher.Dispatch(DestructibleEvent.Explode);

            foreach (var t in Effect)
            {
                t.Play();
                t.GetComponent<AudioSource>().Play();
            }

            EffectOthers();
            StartCoroutine(Explode());
        }

        public void Damaged()
        {
        }
    }
}
