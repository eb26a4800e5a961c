/*
 * Spawns collectibles either directly at an enemy's transform or through a single reusable
 * parachute. Each parachute drop adds its count to the running total in `_collectCount` and
 * overwrites `data.Count` with that total. `Ground` then spawns that many collectibles, lowering
 * the total once per spawn, and resets the parachute. While falling, the parachute swings between
 * mirrored z angles taken from its starting rotation.
 */
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Entity.Level;
using DG.Tweening;

namespace Assets.Scripts.Project.Manager
{
    public class CollectibleManager : EventView
    {
        public GameObject Parachute;
        public GameObject ParachuteModel;
        public GameObject CollectiblePrefab;

        private float _parachuteSwinging;
        private int _collectCount;

        [UsedImplicitly]
        protected override void Start()
        {
            base.Start();

            // The swing target is the negated starting z angle. For example, a starting z of 15
            // makes the swing go toward -15, and `ResetParachute` restores 15.
            _parachuteSwinging = Parachute.transform.localEulerAngles.z * -1;
            _collectCount = 0;
        }

        public void CreateCollectibleForParachute(Vector3 target, CollectItemData data)
        {
            _collectCount += data.Count;
            // `data.Count` becomes everything still pending, including earlier drops not yet
            // grounded. For example, a drop of 2 while 3 are pending gives a count of 5, and
            // `Ground` later spawns 5.
            data.Count = _collectCount;
            ResetParachute();
            Parachute.SetActive(true);
            Parachute.transform.position = target;
            ParachuteModel.GetComponent<ParachuteView>().CollectItemData = data;
            // The parachute is placed at the target and then moved to y = 9 at the same x and z,
            // linearly over 10 seconds.
            Parachute.transform.DOMove(new Vector3(target.x, 9, target.z), 10f)
                .SetEase(Ease.Linear);
            SwingParachute();
        }

        public void CreateCollectibleForEnemy(CollectItemData data)
        {
            // The collectible is instantiated under the enemy's transform, then reparented to this
            // manager. It appears at the enemy's position but no longer follows the enemy.
            var tmpCollect = Instantiate(CollectiblePrefab, data.Transform);
            tmpCollect.transform.SetParent(transform);
            tmpCollect.transform.position = data.Transform.position;
            var tmpCollectibleScript = tmpCollect.GetComponent<Collectible>();
            tmpCollectibleScript.Type = data.Type;
            tmpCollectibleScript.Id = data.Id;
            tmpCollectibleScript.UpdateModel();
        }

        public void SwingParachute()
        {
            // A loop count of -1 with yo-yo swings the parachute back and forth until
            // `ResetParachute` kills the tween.
            Parachute.transform.DORotate(new Vector3(0, 0, _parachuteSwinging), 1.4f, RotateMode.Fast)
                .SetLoops(-1, LoopType.Yoyo)
                .SetEase(Ease.InOutSine);
        }

        public void ResetParachute()
        {
            // Killing the tweens stops both the descent and the swing before the rotation is
            // restored.
            Parachute.transform.DOKill();
            Parachute.transform.eulerAngles = new Vector3(0, 0, _parachuteSwinging * -1);
            ParachuteModel.SetActive(true);
            Parachute.SetActive(false);
        }

        public void Ground(CollectItemData data)
        {
            // With null data nothing spawns and the parachute is not reset.
            if (data == null)
                return;

            for (var index = 0; index < data.Count; index++)
            {
                _collectCount--;
                var tmpCollect = Instantiate(CollectiblePrefab, Parachute.transform);
                tmpCollect.transform.SetParent(transform);
                var tmpCollectibleScript = tmpCollect.GetComponent<Collectible>();
                tmpCollectibleScript.Type = data.Type;
                // `Bought` is set only for parachute-dropped collectibles, never for those dropped
                // by enemies.
                tmpCollectibleScript.Bought = true;
                // Every collectible in one grounding takes the same local position, so they all
                // appear on one spot.
                tmpCollect.transform.localPosition = Parachute.transform.localPosition;
            }

            ResetParachute();
        }
    }

    /// <summary>
    /// One collectible request. `Transform` is read only for enemy drops, `Count` only for
    /// parachute drops, and `Time` is not read in this class.
    /// </summary>
    public class CollectItemData{
        public Transform          Transform;
        public CollectibleType Type;
        public int                Count;
        public string             Id;
        public int                Time;
    }
}
