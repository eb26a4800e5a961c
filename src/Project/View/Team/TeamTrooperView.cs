/*
 * Shows one trooper in a team slot through body, head and weapon meshes. Assigning Vo dispatches a
 * change event on this view's dispatcher, and the slot's mediator answers by calling SetWeapon,
 * SetSuit and SetHead. The first SetSuit starts a random idle animation loop, and later calls play
 * a greet trigger instead. Empty turns the slot's materials black when its trooper leaves.
 */
using System.Collections;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Model.View;
using UnityEngine;
using strange.extensions.mediation.impl;


namespace Assets.Scripts.Project.View.Team
{
    public class TeamTrooperView : EventView
    {
        public SkinnedMeshRenderer BodyModel;
        public MeshFilter HeadModel;
        public MeshFilter WeaponModel;

        private PlayerTrooperVo _vo;
        private Coroutine _coroutine;

        public PlayerTrooperVo Vo
        {
            get
            {
                return _vo;
            }

            // Every assignment dispatches, including null and a repeat of the same trooper.
            set
            {
                _vo = value;
                OnChangeTrooper(_vo);
            }
        }

        private void OnChangeTrooper(PlayerTrooperVo vo)
        {
            dispatcher.Dispatch(TeamTrooperEvent.OnChangeTrooper, vo);
        }

        public void SetWeapon(InventoryVo weapon)
        {
            WeaponModel.sharedMesh = weapon.Item.Asset.Model;
        }

        public void SetSuit(TrooperSuitVo trooperSuitVo)
        {
            BodyModel.sharedMesh = trooperSuitVo.Model;
            BodyModel.sharedMaterial = trooperSuitVo.Material;
            // Tinting white undoes the black set by Empty; the materials property gives this
            // renderer its own instances, so other renderers keep their color.
            foreach (var item in BodyModel.materials)
            {
                item.color = Color.white;
            }
            // A null handle marks the first dressing: the idle loop starts, and the animator jumps
            // to a random normalized time so slots don't move in step.
            if (_coroutine == null)
            {
                _coroutine = StartCoroutine(Animate());
                GetComponentInChildren<Animator>().Play(0, -1, Random.value);
            }
            else
            {
                GetComponentInChildren<Animator>().SetTrigger("Greet");
            }
        }


        IEnumerator Animate()
        {
            // Waits 5 to 12 seconds and sets State to 1 through 4 (the integer Range excludes 5).
            // It then starts a fresh copy of itself, so the loop runs on while _coroutine still
            // refers to the first copy.
            yield return new WaitForSeconds(Random.Range(5f, 12f));
            GetComponentInChildren<Animator>().SetInteger("State", Random.Range(1, 5));
            StartCoroutine(Animate());

        }

        public void SetHead(Mesh assetHeadModel)
        {
            HeadModel.sharedMesh = assetHeadModel;
            foreach (var item in HeadModel.gameObject.GetComponent<MeshRenderer>().materials)
            {
                item.color = Color.white;
            }
        }

        public void Empty()
        {
            StopCoroutine(Animate());
            WeaponModel.sharedMesh = null;
            foreach (var item in BodyModel.materials)
            {
                item.color = Color.black;
            }
            foreach (var item in HeadModel.gameObject.GetComponent<MeshRenderer>().materials)
            {
                item.color = Color.black;
            }
        }

        public void Clear()
        {
            // Resetting the handle makes the next SetSuit take the first-dressing branch again.
            StopCoroutine(_coroutine);
            _coroutine = null;
          }
    }
}
