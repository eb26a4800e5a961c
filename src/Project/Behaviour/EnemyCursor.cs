/*
 * An empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;

namespace Assets.Scripts.Project.Behaviour 
{
    public class EnemyCursor : MonoBehaviour
    {
    }
}
