/*
 * Turns the level camera rig around its vertical axis by following a direction on screen. With
 * exactly two touches the direction runs between the touches; otherwise it runs between the screen
 * centre and the mouse pointer. The first physics step after enabling records a reference
 * direction and the current yaw. Later steps measure how far the direction has turned, double it,
 * and ease the yaw toward that target. Each step also hands the target yaw to the sibling
 * LevelCamera and asks it to move.
 */
namespace Assets.Scripts.Project.Entity.Level
{
    using JetBrains.Annotations;
    using strange.extensions.mediation.impl;
    using UnityEngine;

    public class LevelCamRotate : EventView
    {
        private Vector2 vec1;
        private Vector2 vec2;
        private float angle;
        private float firstAngle;
        /// <summary>
        /// Velocity state for SmoothDampAngle; it has to persist between steps for the easing to
        /// stay continuous.
        /// </summary>
        private float m_RotVelocity = 0;
        private bool firstTouch = true;

        protected override void Start()
        {
            base.Start();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Re-arms capture so the next step records a fresh reference direction instead of
            // measuring against an old one.
            firstTouch = true;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            firstTouch = false;
        }

        [UsedImplicitly]
        private void FixedUpdate()
        {
            if (Input.touchCount == 2)
            {
                // Capture step: refreshes the camera target, stores the reference direction and
                // starting yaw, and returns without rotating.
                if (firstTouch)
                {
                    GetComponent<LevelCamera>().UpdateTarget();
                    vec1 = FindAngle(Input.GetTouch(1).position, Input.GetTouch(0).position);
                    firstAngle = transform.eulerAngles.y;
                    firstTouch = false;
                    return;
                }
                else
                {
                    vec2 = FindAngle(Input.GetTouch(1).position, Input.GetTouch(0).position);
                }
            }
            else
            {
                if (firstTouch)
                {
                    GetComponent<LevelCamera>().UpdateTarget();
                    vec1 = FindAngle(new Vector2(Screen.width * 0.5f,Screen.height * 0.5f),
                        new Vector2(Input.mousePosition.x, Input.mousePosition.y));
                    firstAngle = transform.eulerAngles.y;
                    firstTouch = false;
                    return;
                }
                else
                {
                    vec2 = FindAngle(new Vector2(Screen.width * 0.5f,Screen.height * 0.5f),
                        new Vector2(Input.mousePosition.x, Input.mousePosition.y));
                }
            }

            // The signed turn from the reference to the current direction is doubled; e.g. fingers
            // twisted 30 degrees counter-clockwise add 60 degrees to the starting yaw.
            angle = Vector2.SignedAngle(vec1, vec2) * 2f;
            float targetAngle = firstAngle + angle;
            // Pitch and roll are forced to zero, and the yaw approaches the target with a smooth
            // time of 0.2 seconds.
            transform.eulerAngles = new Vector3(0, Mathf.SmoothDampAngle(transform.eulerAngles.y, targetAngle, ref m_RotVelocity, 0.2f), 0);

            GetComponent<LevelCamera>().camRot = targetAngle;
            GetComponent<LevelCamera>().Move(false);
        }

        /// <summary>
        /// Returns the unit direction from b to a, or a zero vector when the two points coincide.
        /// </summary>
        public Vector2 FindAngle(Vector2 a, Vector2 b)
        {
            return (a - b).normalized;
        }
    }
}
