/*
 * Spawns pooled civilians around random spawn points in infinite levels. The mediator reads the
 * count from the infinite-level model and, if it is positive, starts a burst of that many pool
 * draws after a one-second delay. Each TrooperEvent.CivilDied then draws one more civilian.
 */
using Assets.Scripts.Project.Events;
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using System.Collections.Generic;
using System.Collections;
using Assets.Scripts.Project.Model.Config;
using Assets.Scripts.Project.Model.InfiniteLevel;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.View.Trooper;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Entity.Civil.CivilSpawner
{
    [Serializable]
    public class PoolCivilVo
    {
        public float Speed;
        public float InitialHealth;
        public Vector3 Position;
    }

    public class CivilSpawner : EventView
    {
        public Transform SpawnPoints;
        public int SpawnCount;
        public int InitialHealth = 200;
        public int Speed = 5;
        public void Init()
        {
           StartCoroutine(StartSpawn());
        }

        IEnumerator StartSpawn()
        {
            yield return new WaitForSeconds(1f);
            for (int i = 0; i < SpawnCount; i++)
            {
                GetPoolCivil();
            }
        }

        public void GetPoolCivil()
        {
            // Vector3.one times a single random number, with y zeroed, gives an equal diagonal
            // offset. A roll of 2 becomes (2, 0, 2), so spawns fall along one line through each
            // point, up to 3 units each way.
            Vector3 temp = Vector3.one * Random.Range(-3f, 3f);
            temp.y = 0;
            Vector3 npcSpawn = SpawnPoints.transform.GetChild(Random.Range(0, SpawnPoints.childCount)).position + temp;
            PoolCivilVo vo = new PoolCivilVo(){InitialHealth = InitialHealth , Speed = Speed, Position = npcSpawn };
            // Get returns null when the pool is empty; that result is ignored here, so that spawn
            // is simply skipped.
            PoolCivil.Get(transform.parent, vo);
        }
    }

    public class CivilSpawnerMediator : EventMediator
    {
        [Inject]
        public CivilSpawner view { get; set; }

        [Inject]
        public IInfiniteLevelModel infiniteLevelModel { get; set; }

        public override void OnRegister()
        {
            // The listener is added even when the count is zero, so deaths still trigger draws.
            dispatcher.AddListener(TrooperEvent.CivilDied, OnCivilDied);
            view.SpawnCount = infiniteLevelModel.GetCurrentLevelCivilCount();

            if (view.SpawnCount > 0)
            {
                view.Init();
            }
        }

        void OnCivilDied()
        {

            view.GetPoolCivil();
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(TrooperEvent.CivilDied, OnCivilDied);
        }
    }
}
