/*
 * Cycles trucks between a sleeping list and an active list. The trucks are the children of Trucks,
 * and their tweens drive their movement. A repeating timer releases the next sleeping truck each
 * time it ends by resuming its tweens. When a truck with a given Id is destroyed, its tweens
 * pause; after ResetTime seconds it is rewound, given the intact mesh, placed at StartPos and
 * appended to the sleeping list.
 */
namespace Assets.Scripts.Project.Entity.Level
{
    using System.Collections;
    using System.Collections.Generic;
    using DG.Tweening;
    using Assets.Scripts.Project.Entity.DestoryObject;
    using strange.extensions.mediation.impl;
    using UnityEngine;
    using Assets.Scripts.Project.Utils;

    public class TruckSpawner : EventView
    {
        public List<Transform> SleepTrucks;
        public List<Transform> ActiveTrucks;

        [HideInInspector] public Timer TruckTimer;
        public float TruckSpawnTime = 26f;
        public int ResetTime = 3;

        public Mesh ActiveTruckMesh;

        public Transform Trucks;
        public Transform StartPos; 

        protected override void Start()
        {
            base.Start();
            SleepTrucks = new List<Transform>();
            ActiveTrucks = new List<Transform>();

            foreach (Transform t in Trucks.transform)
            {
                SleepTrucks.Add(t);
                // Each truck's tweens are paused at start so that no truck moves until it is
                // released.
                t.DOPause();
            }

            TruckTimer = gameObject.AddComponent<Timer>();
            // TotalTime takes TruckSpawnTime as it is at this moment; later changes to the field
            // do not reach the timer.
            TruckTimer.TotalTime = TruckSpawnTime;
            TruckTimer.EndEvent += OnTimerEnd;
            TruckTimer.ResumeTime();
        }

        public void GetTruck()
        {
            if (SleepTrucks.Count == 0)
            {
                return;
            }

            // Taking from the front while ResetWaitTime appends at the back releases trucks in
            // round-robin order.
            Transform go = SleepTrucks[0];
            SleepTrucks.RemoveAt(0);
            ActiveTrucks.Add(go);
            go.DOPlay();
        }

        public void ResetTruckById(string id)
        {
            Transform activeTruck = null;
            for (int i = 0; i < ActiveTrucks.Count; i++)
            {
                Transform go = ActiveTrucks[i];
                DestroyObject component = go.GetComponent<DestroyObject>();
                // Every active truck needs a DestroyObject component; the first one with a
                // matching Id is used.
                if (component.Id != id)
                {
                    continue;
                }

                go.DOPause();
                activeTruck = go;
                break;
            }

            if (activeTruck == null)
            {
                Debug.LogWarning("Destroy Truck is null");
                return;
            }

            StartCoroutine(ResetWaitTime(activeTruck));
        }

        private IEnumerator ResetWaitTime(Transform activeTruck)
        {
            yield return new WaitForSeconds(ResetTime);
            // Rewinds the truck's tweens to their start, delay included, and the pause that
            // follows holds them there until GetTruck plays them again.
            activeTruck.DORestart(true);
            activeTruck.DOPause();
            DestroyObject component = activeTruck.GetComponent<DestroyObject>();
            component.EnebleDestroyObject();
            component.Model.GetComponent<MeshFilter>().mesh = ActiveTruckMesh;
            activeTruck.transform.position = StartPos.position;
            activeTruck.transform.rotation = StartPos.rotation;

            if (ActiveTrucks.Contains(activeTruck))
            {
                ActiveTrucks.Remove(activeTruck);
            }

            // The truck returns to sleep even if it was not in the active list, so the order of
            // trucks is kept.
            SleepTrucks.Add(activeTruck);
        }

        private void OnTimerEnd()
        {
            GetTruck();
            TruckTimer.ResetTime();
            TruckTimer.ResumeTime();
        }
    }
}
