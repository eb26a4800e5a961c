/*
 * Handles the death of this mortal object. It announces the death on its own dispatcher, swaps the
 * model to the destroyed mesh, and plays every explosion effect together with its audio. One
 * second later it starts the smoke effect.
 */
namespace Assets.Scripts.Project.Entity.Sikorsky
{
    using System.Collections;
    using Assets.Scripts.Project.Entity.Trooper;
    using strange.extensions.mediation.impl;
    using UnityEngine;

    public class Sikorsky : EventView, IMortal
    {
        public ParticleSystem[] Effect;
        public ParticleSystem SmokeEffect;
        public GameObject Model;
        public Mesh DestroyMesh;

        public void Dead(bool isBullet = false)
        {
            dispatcher.Dispatch(SikorskyEvent.Dead);
            Model.GetComponent<MeshFilter>().mesh = DestroyMesh;
            StartCoroutine(Explode());
        }

        private IEnumerator Explode()
        {
            for (int i = 0; i < Effect.Length; i++)
            {
                Effect[i].Play();
                // Each effect object needs an AudioSource.
                Effect[i].GetComponent<AudioSource>().Play();
            }

            yield return new WaitForSeconds(1);
            SmokeEffect.Play();
        }

        public void Damaged()
        {
            
        }
    }
}
