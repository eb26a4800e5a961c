/*
 * Flies one bombing run at a time. GoToTarget shows the drone, places it 100 units back from the
 * target along StartAngle and 9.25 units above it, and turns it level toward the target. It then
 * pushes the drone forward and starts SendBombs. SendBombs releases the bombs one after another
 * after 1.7 seconds and calls ResetDrone three seconds after the last one. While _attacking is
 * set, new GoToTarget calls are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;
using JetBrains.Annotations;

namespace Assets.Scripts.Project.Entity.Drone
{
    public class DroneView : EventView
    {
        public GameObject DroneObject;

        private Vector3 _firstLocalPos;

        public List<Rigidbody> BombsRigidbodies;
        private Rigidbody _rigidbody;

        private AudioSource _audioSource;

        /// <summary>
        /// An angle in degrees in the XZ plane, measured from +x toward +z. The drone starts on the
        /// opposite side of the target from where this direction points.
        /// </summary>
        [Range(0, 360)] public float StartAngle;

        private bool _attacking;

        [UsedImplicitly]
        protected override void Start()
        {
            base.Start();
            _rigidbody = GetComponent<Rigidbody>();
            _audioSource = GetComponent<AudioSource>();
        }

        private Vector2 RadianToVector2(float radian)
        {
            return new Vector2(Mathf.Cos(radian), Mathf.Sin(radian));
        }

        private Vector2 DegreeToVector2(float degree)
        {
            return RadianToVector2(degree * Mathf.Deg2Rad);
        }

        public void GoToTarget(Vector3 target)
        {
            if (_attacking)
            {
                return;
            }

            DroneObject.SetActive(true);
            _audioSource.Play();
            
            foreach (var bomb in BombsRigidbodies)
            {
                bomb.gameObject.SetActive(true);
            }

            _attacking = true;

            // Saved so that ResetDrone can return the drone to its resting local position after
            // the run.
            _firstLocalPos = transform.localPosition;

            // For example, StartAngle 90 gives (0, 1) × 100, so the drone starts at (target.x,
            // target.y + 9.25, target.z - 100).
            var startPos = DegreeToVector2(StartAngle) * 100f;

            gameObject.transform.position = new Vector3(target.x - startPos.x, target.y + 9.25f,
                target.z - startPos.y);
            gameObject.transform.LookAt(target);
            // Keeps only the yaw from LookAt, so the drone flies level instead of diving at the
            // target.
            gameObject.transform.eulerAngles = new Vector3(0, gameObject.transform.eulerAngles.y,
                gameObject.transform.eulerAngles.z);

            _rigidbody.AddForce(transform.forward * 2000);

            StartCoroutine(SendBombs());
        }

        private IEnumerator SendBombs()
        {
            yield return new WaitForSeconds(1.7f);

            foreach (var bombRigidbody in BombsRigidbodies)
            {
                // A released bomb becomes a normal falling body and carries a forward push.
                // DroneBombView handles its explosion and reset.
                bombRigidbody.isKinematic = false;
                bombRigidbody.useGravity = true;
                bombRigidbody.AddForce(transform.forward * 1000f);

                // A gap of roughly 0.15 seconds between drops spreads the bombs along the flight
                // path.
                yield return new WaitForSeconds(Random.Range(0.1525f, 0.1551f));
            }

            //wait until the bombs reach the target
            yield return new WaitForSeconds(3f);

            ResetDrone();
        }

        /// <summary>
        /// Returns the drone to its saved spot, stops its motion and sound and hides it. The bombs
        /// reset themselves in DroneBombView.
        /// </summary>
        public void ResetDrone()
        {
            _audioSource.Stop();
            
            transform.localPosition = _firstLocalPos;

            _rigidbody.velocity = Vector3.zero;
            _rigidbody.angularVelocity = Vector3.zero;
            _attacking = false;

            DroneObject.SetActive(false);
        }
    }
}
