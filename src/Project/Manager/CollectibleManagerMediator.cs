/*
 * Connects gameplay events to the collectible manager view. On register it subscribes to two
 * events. Outside Infinite mode it also copies the current level's collected index list from the
 * result model into the game model and hides the child objects at those indexes. Enemy collectible
 * events go straight to the view. Parachute events are tied to the team captain, and after the
 * payload's delay the view drops a parachute above where the captain stood when the event arrived.
 * OnRemove removes the same two listeners.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Manager;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Result;
using Assets.Scripts.Project.Model.Team;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Project.Manager
{
    public class CollectibleManagerMediator : strange.extensions.mediation.impl.EventMediator
    {
        [Inject]
        public CollectibleManager view
        {
            get;
            set;
        }

        [Inject]
        public ITeamModel teamModel
        {
            get;
            set;
        }

        [Inject]
        public IResultModel resultModel
        {
            get;
            set;
        }

        [Inject]
        public IGameModel gameModel
        {
            get;
            set;
        }

        [Inject]
        public IMissionModel missionModel
        {
            get;
            set;
        }

        public override void OnRegister()
        {
            dispatcher.AddListener(GamePlayEvent.SendCollectibleForPachute, OnSendCollectibleForPachute);
            dispatcher.AddListener(GamePlayEvent.SendCollectible, OnSendCollectible);

            // Infinite mode returns after the listeners are added, so collectible events still
            // work but no medal list is loaded and no child is hidden.
            if (gameModel.GameType == Enums.GameType.Infinite)
            {
                return;
            }

            // GetById must return a result for the current level id, or this line throws before
            // any child is hidden.
            gameModel.MedalIndexList = resultModel.GetById(missionModel.CurrentLevel.Id).CollectedIndexList;

            foreach (int index in gameModel.MedalIndexList)
            {
                // Indexes at or past the child count are skipped rather than throwing; with 3
                // children, index 3 is ignored and 0 to 2 are hidden.
                if (index < transform.childCount)
                {
                    transform.GetChild(index).gameObject.SetActive(false);
                }
            }
        }

        private void OnSendCollectible(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            CollectItemData collectItemData = (CollectItemData)payload.data;
            view.CreateCollectibleForEnemy(collectItemData);
        }

        private void OnSendCollectibleForPachute(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            // Without a captain the event is dropped and no parachute is ever created.
            if (teamModel.Captain == null)
            {
                return;
            }

            CollectItemData collectItemData = (CollectItemData)payload.data;
            // The payload object itself is changed, so the Transform set here is what the view
            // receives after the delay.
            collectItemData.Transform = teamModel.Captain.transform;

            Vector3 position = teamModel.Captain.transform.position;
            // The target is fixed at event time, not at drop time; a captain at (5, 0, 7) gives
            // (5, 20, 7) even if the captain has moved by then.
            Vector3 target = new Vector3(position.x, position.y + 20, position.z);

            StartCoroutine(WaitForSecondsParachute(collectItemData.Time, target, collectItemData));
        }

        private IEnumerator WaitForSecondsParachute(int time, Vector3 target, CollectItemData collectItemData)
        {
            // Time is a whole number of seconds, so the CollectItemData with Time 11 used by
            // ClearProcessor waits 11 seconds.
            yield return new WaitForSeconds(time);

            view.CreateCollectibleForParachute(target, collectItemData);
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(GamePlayEvent.SendCollectibleForPachute, OnSendCollectibleForPachute);
            dispatcher.RemoveListener(GamePlayEvent.SendCollectible, OnSendCollectible);
        }
    }
}
