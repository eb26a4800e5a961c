/*
 * Turns the NavMeshObstacle on when any collider enters this trigger and off when any collider
 * leaves, starting with it off.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Assets.Scripts.Project.Entity.Enemy.InfiniteBase
{
    public class CaveBlocker : MonoBehaviour
    {
        private void Start()
        {
            GetComponent<NavMeshObstacle>().enabled = false;
        }
        private void OnTriggerEnter(Collider other)
        {
            GetComponent<NavMeshObstacle>().enabled = true;
        }

        private void OnTriggerExit(Collider other)
        {
            GetComponent<NavMeshObstacle>().enabled = false;
        }
    }
}
