/*
 * Controls a hostage. On Start it enlarges itself and, 0.3 seconds later, puts its MoveBehaviour
 * into the captured state. Rescue announces the rescue, retags the hostage and its sensor as
 * Trooper, frees it and speeds it up, and starts the sensor two seconds later. Dead only
 * dispatches an event.
 */
using System.Collections;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Entity.Trooper;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Trooper;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.AI;

namespace Assets.Scripts.Project.Entity.Hostage
{
    public class Hostage : EventView, IMortal
    {
        public MoveBehaviour MoveBehaviour;
        public SkinnedMeshRenderer BodyModel;
        private HostageSensor _hostageSensor;

        public bool IsRescued;
        public float AgentSpeed;
        public CivilType Type;
        public string Id;
        protected override void Start()
        {
            base.Start();
            MoveBehaviour = GetComponent<MoveBehaviour>();
            _hostageSensor = GetComponentInChildren<HostageSensor>();

            transform.localScale = Vector3.one * 1.2f;
            StartCoroutine(Init());
        }

        private IEnumerator Init()
        {
            yield return new WaitForSeconds(0.3f);
            MoveBehaviour.Captured();
        }

        public void SetSuit(CivilSuitVo suitVo)
        {
            BodyModel.sharedMesh = suitVo.Model;
            // A one-element material array is assigned, so the renderer ends up with the suit's
            // material in a single slot.
            Material[] tempMaterialArray = new Material[1];
            for (int i = 0; i < tempMaterialArray.Length; i++)
            {
                tempMaterialArray[i] = suitVo.Material;
            }
            BodyModel.sharedMaterial = suitVo.Material;
            BodyModel.materials = tempMaterialArray;
        }

        public void Dead(bool isBullet=false)
        {
            dispatcher.Dispatch(HostageEvent.Dead);
        }

        public void Rescue()
        {
            dispatcher.Dispatch(HostageEvent.Rescued);
            // Bullet counts Trooper-tagged colliders as targets for enemy bullets, so this tag
            // decides what shots can hit the rescued hostage.
            gameObject.tag = "Trooper";
            _hostageSensor.transform.tag = "Trooper";
            MoveBehaviour.Free();

            StartCoroutine(StartThinking());
            IsRescued = true;
            // AgentSpeed is applied only once the hostage is rescued.
            MoveBehaviour.SpeedUp(AgentSpeed);
        }

        private IEnumerator StartThinking()
        {
            yield return new WaitForSeconds(2f);
            _hostageSensor.StartThinking();
        }

        public void Move(Vector3 target)
        {
            MoveBehaviour.Move(target);
        }

        public void Damaged()
        {
        }
    }
}
