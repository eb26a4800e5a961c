/*
 * Draws in the Scene view a unit-length ray along the object's forward axis, with two head strokes
 * at its tip, in the configurable color.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Project.Gizmoos
{
    public class ArrowGizmo : MonoBehaviour
    {
        public float ArrowHeadLength = 0.25f;
        public float ArrowHeadAngle  = 20;
        public Color Color = Color.red;

        [UsedImplicitly]
        void OnDrawGizmos()
        {
            Gizmos.color = Color;
            Gizmos.DrawRay(transform.position, transform.forward);
            // Each head stroke is forward turned by 180 degrees plus or minus `ArrowHeadAngle`
            // about the arrow's up axis. With 20, the strokes point 200 and 160 degrees away from
            // forward, so they fold back from the tip.
            var right = Quaternion.LookRotation(transform.forward) * Quaternion.Euler(0, 180 + ArrowHeadAngle, 0) * new Vector3(0, 0, 1);
            var left = Quaternion.LookRotation(transform.forward) * Quaternion.Euler(0, 180 - ArrowHeadAngle, 0) * new Vector3(0, 0, 1);
            Gizmos.DrawRay(transform.position + transform.forward, right * ArrowHeadLength);
            Gizmos.DrawRay(transform.position + transform.forward, left * ArrowHeadLength);
        }
    }
}
