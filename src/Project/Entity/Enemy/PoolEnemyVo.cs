/*
 * Settings for one enemy type in one wave of an infinite level: its stats, scale and weapon key.
 * The JsonIgnore fields are runtime data set at spawn time, left out of Newtonsoft JSON and hidden
 * from the Inspector.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Entity.Enemy.Enums;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Enemy
{
    [System.Serializable]
    public class PoolEnemyVo
    {
        public int InfiniteLevel;
        /// <summary>
        /// Compared with the manager's CurrentLevel to choose a wave's entries.
        /// </summary>
        public int EnemyWawe;
        public float EnemyHealth;
        public float DamageMultiplier;
        public float EnemySpeed;
        public float FireDelay;
        public float SensorRadius;


        [JsonIgnore]
        [HideInInspector]
        public Vector3 SpawnPos;

        [JsonIgnore]
        [HideInInspector]
        public Transform Transform;

        [JsonIgnore]
        [HideInInspector]
        public List<GameObject> Targets;

        [JsonIgnore]
        [HideInInspector]
        public string Id;

        [JsonIgnore]
        [HideInInspector]
        public string PoolKey;
        
        public PoolEnemyTypes EnemyType;
        public float Scale;
        public string WeaponKey;
    }
}
