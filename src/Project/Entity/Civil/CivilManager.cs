/*
 * Reports how many civilians a level holds, counting the direct children of the manager object.
 * The view dispatches the count on its own dispatcher in Start. The mediator picks it up and,
 * after a three-second delay, re-dispatches it as GamePlayEvent.CivilCount through the mediator's
 * dispatcher.
 */
using Assets.Scripts.Project.Controller.Level;
using Assets.Scripts.Project.Entity.Trooper;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.View.Level;
using System;
using System.Collections.Generic;
using System.Collections;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Config;
using Assets.Scripts.Project.Model.Mission;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Project.Entity.Civil
{
	public class CivilManager : EventView
    {
        protected override void Start()
        {
            base.Start();
            // Only direct children are counted, not deeper descendants.
            dispatcher.Dispatch(CivilManagerEvent.CivilCount, gameObject.transform.childCount);
        }
    }

    public class CivilManagerMediator : EventMediator
    {
        [Inject]
        public CivilManager view { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(CivilManagerEvent.CivilCount, OnCivilCount);
        }

        void OnCivilCount(IEvent payload)
        {
            StartCoroutine(Wait((int) payload.data));
        }

        IEnumerator Wait(int count)
        {
            // This is a realtime wait, so the delay still passes when Time.timeScale is zero.
            yield return new WaitForSecondsRealtime(3f);
            dispatcher.Dispatch(GamePlayEvent.CivilCount, count);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(CivilManagerEvent.CivilCount, OnCivilCount);
        }
    }
}
