/*
 * Unity component that holds the prefab used to create team troopers and a parent Transform whose
 * children serve as candidate spawn positions. The spawner mediator reads both when it builds the
 * team and places the captain.
 */
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Vo;
using strange.extensions.mediation.impl;
using UnityEngine;
using JetBrains.Annotations;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Core.Manager.Screen;

namespace Assets.Scripts.Project.Entity.Trooper
{
    public class InfiniteTrooperSpawner : EventView
    {
        public GameObject TrooperTemplate;
        public Transform SpawnPoints;

        protected override void Start()
        {
            base.Start();
        }

        public Vector3 GetRandomSpawnPoint()
        {
            // The int overload of Random.Range excludes its upper bound, so any child index from 0
            // to childCount - 1 can be picked.
            return SpawnPoints.transform.GetChild(UnityEngine.Random.Range(0, SpawnPoints.childCount)).position;
        }

        [UsedImplicitly]
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(transform.position, 2);
        }
    }
}
