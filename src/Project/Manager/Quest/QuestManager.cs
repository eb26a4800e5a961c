/*
 * Scene view holding per-level quest settings and the QuestObjects array that the mediator indexes
 * by MetaOrder - 1. After Start it waits, then dispatches StartTimer on its own dispatcher if Time
 * is positive; the mediator forwards that to the active quest.
 */
using System.Collections;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Mission;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Manager.Quest
{
    public class QuestManager : EventView
    {
        public int QuestCount;
        public int TeamCount;
        public int DestroyObjectCount;
        public int MainQuestCount;
        public int EnemyBaseCount;
        public float Time;
        public QuestObjects[] QuestObjects;
        
        protected override void Start()
        {
            base.Start();
            StartCoroutine(CheckTime());
        }

        IEnumerator CheckTime()
        {
            // The realtime wait runs its seven seconds even if timeScale is zero.
            yield return new WaitForSecondsRealtime(7.0f);
            if (Time > 0)
            {
                dispatcher.Dispatch(QuestManagerEvent.StartTimer, Time);       
            }
        }
    }
}
