/*
 * Models a destructible prop that explodes once when hit. TakeHit disables its colliders, damages
 * every DamageTaker within Radius with linear falloff and pushes nearby rigidbodies. It then swaps
 * in the wreck mesh or removes the model, and starts the Explode coroutine. That coroutine plays
 * the effects, raises Boom for the mediator and, one second later, either destroys the whole
 * object or starts smoke. EnebleDestroyObject re-arms the colliders and the flag.
 */
using Assets.Scripts.Project.Behaviour;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.DestoryObject
{
    public class DestroyObject : EventView
    {
        public ParticleSystem[] Effect;
        public ParticleSystem SmokeEffect;

        public string Id;

        private const float Radius = 10f;
        private const float Power = 300f;

        public SphereCollider ClickCollider;
        public GameObject Model;
        public Mesh DestroyMesh;
        public Material DestroyMaterial;

        public bool IsExplode;

        public void TakeHit()
        {
            // Every later hit is ignored until EnebleDestroyObject clears the flag.
            if (IsExplode)
            {
                return;
            }

            IsExplode = true;

            ClickCollider.enabled = false;
            GetComponent<Collider>().enabled = false;

            var cols = Physics.OverlapSphere(transform.position, Radius);

            foreach (var col in cols)
            {
                var damage = col.gameObject.GetComponent<DamageTaker>();
                if (damage != null)
                {
                    // Damage falls off linearly: at distance 5 the factor is 1 - 5/10 = 0.5,
                    // giving 150 damage, and at 10 or more it is 0.
                    var hitForce = Power * CalculateExplosionValue(transform.position, col.transform.position, Radius);
                    damage.Damage(hitForce, false);
                }

                var rigidBody = col.GetComponent<Rigidbody>();

                if (rigidBody != null)
                {
                    // Kinematic bodies ignore forces, so props on the Destructible layer are
                    // released first and the push below can move them.
                    if (rigidBody.gameObject.layer == LayerMask.NameToLayer(Enums.GameLayer.Destructible))
                    {
                        rigidBody.isKinematic = false;
                    }

                    // Uses the full Power regardless of distance and an upwards modifier of 3, so
                    // the force lifts bodies as well as pushing them out.
                    rigidBody.AddExplosionForce(Power, transform.position, Radius, 3.0f);
                }
            }

            // With a wreck mesh the object stays in the scene as debris. Without one only the
            // model is removed here, and the whole object is destroyed in Explode.
            if (DestroyMesh != null)
            {
                Model.GetComponent<MeshFilter>().mesh = DestroyMesh;
            }
            else
            {
                Destroy(Model);
            }

            StartCoroutine(Explode());
        }

        /// <summary>
        /// Re-enables the colliders and clears the flag. It does not restore the model or the
        /// original mesh.
        /// </summary>
        public void EnebleDestroyObject()
        {
            ClickCollider.enabled = true;
            GetComponent<Collider>().enabled = true;
            IsExplode = false;
        }

        private System.Collections.IEnumerator Explode()
        {
            for (var i = 0; i < Effect.Length; i++)
            {
                Effect[i].Play();
            }

            dispatcher.Dispatch(DestroyObjectMediatorEvent.Boom);

            yield return new WaitForSeconds(1.0f);

            // The cursor is unparented first so that it survives when the object is destroyed
            // below.
            var cursor = GetComponentInChildren<EnemyCursor>();
            
            if (cursor != null)
            {
                cursor.transform.SetParent(null);
            }
            
            if (DestroyMesh == null)
            {
                Destroy(gameObject);
            }
            else
            {
                SmokeEffect.Play();
            }
        }

        /// <summary>
        /// Returns 1 at the source, falling linearly to 0 at aRange, and 0 for anything beyond it.
        /// </summary>
        private static float CalculateExplosionValue(Vector3 aSource, Vector3 aTarget, float aRange)
        {
            var dist = (aTarget - aSource).magnitude;

            if (dist > aRange)
            {
                return 0f;
            }

            return 1f - dist / aRange;
        }
    }
}
