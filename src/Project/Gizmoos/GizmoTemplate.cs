/*
 * Draws a yellow 60-unit line from the object along its local right axis in the Scene view.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Project.Gizmoos
{
    public class GizmoTemplate : MonoBehaviour
    { 
        [UsedImplicitly]
        void OnDrawGizmos ()
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(transform.position, transform.position + transform.right * 60);
        }
    }
}
