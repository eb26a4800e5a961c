/*
 * An extraction point that stays hidden until it is called for. Start turns off its model and
 * every vehicle. Show turns the model and its first child back on, along with one vehicle picked
 * at random.
 */
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Level
{
    public class ExtractionPoint : EventView
    {
        protected override void Start()
        {
            base.Start();
            Model.SetActive(false);
            
            foreach (var vehicle in Vehicles)
            {
                vehicle.gameObject.SetActive(false);
            }
        }

        [UsedImplicitly]
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(transform.position, 2);
        }

        public GameObject Model;
        public GameObject[] Vehicles;
        
        public void Show()
        {
            Model.SetActive(true);
            Model.transform.GetChild(0).gameObject.SetActive(true);
            // Random.Range with int arguments excludes its upper bound, so the index runs from 0
            // to Vehicles.Length - 1.
            Vehicles[Random.Range(0, Vehicles.Length)].SetActive(true);
        }
        
    }
}
