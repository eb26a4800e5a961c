/*
 * Destructible tower that picks a random mesh at start and shows its sniper after a short delay.
 * On death it runs the same sequence as Mast: destroyed mesh, colliders off, Explode event,
 * effects, area damage and delayed smoke.
 */
using System.Collections;
using Assets.Scripts.Project.Entity.Trooper;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Enemy.Item
{
    public class Tower : Destructible, IMortal
    {
        public Mesh[] ModelList;
        public Mesh DestroyedMesh;
        public Transform Sniper;

        public ParticleSystem SmokeEffect;

        protected override void Start()
        {
            base.Start();
            // The int overload excludes the upper bound, so any index from 0 to Length − 1 can be
            // picked.
            Model.sharedMesh = ModelList[Random.Range(0, ModelList.Length)];

            StartCoroutine(ScaleSniper());
        }

        private IEnumerator ScaleSniper()
        {
            yield return new WaitForSeconds(0.2f);

            // Without a sniper, the tower only logs an error.
            if (Sniper != null)
                Sniper.localScale = Vector3.one;
            else
                Debug.LogError("No sniper on tower: " + gameObject.name);
        }

        private IEnumerator Explode()
        {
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
                // Each effect must carry an AudioSource.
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
