/*
 * Handles a pickup being collected. The mediator notes the pickup's sibling index when it
 * registers. On Collected it records medals by that index. A grenade is reported to the server
 * unless it was bought or the current level's Id is 1000; every other case is reported as a
 * gameplay item with a CollectData record. In every case it plays a sound and shows a localized
 * score flyer.
 */
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.View;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Level
{
    public class CollectibleMediator : EventMediator
    {
        [Inject]
        public Collectible view { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }
        
        [Inject]
        public IViewModel model { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }

        private int _initialIndex;

        public override void OnRegister()
        {
            view.dispatcher.AddListener(CollectibleEvent.Collected, OnCollected);

            // The sibling index is read at registration, while the collectible is still in the
            // hierarchy, and is kept as its stable index for the medal list.
            _initialIndex = transform.GetSiblingIndex();
        }

        private void OnCollected()
        {
            var type = view.Type;
            if (type == Enums.CollectibleType.Medal)
            {
                gameModel.MedalIndexList.Add(_initialIndex);
            }

            var colData = new CollectData
            {
                Type = view.Type,
                Id = view.Id
            };

            // Bought grenades and any grenade on the level whose Id is 1000 take the ItemCollected
            // path instead of the server event.
            if (type == Enums.CollectibleType.Grenade && !view.Bought && missionModel.CurrentLevel.Id != 1000)
            {
                dispatcher.Dispatch(ServerEvent.CollectGrenade);
            }
            else
            {
                dispatcher.Dispatch(GamePlayEvent.ItemCollected, colData);
            }

            dispatcher.Dispatch(AudioEvent.Play, "giveItem");
            // The flyer's text key is "SF_" followed by the enum name, so each CollectibleType
            // needs a matching text entry.
            ScoreFlyer.Get(transform, model.GetText("SF_" + type), true);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(CollectibleEvent.Collected, OnCollected);
        }
    }

    /// <summary>
    /// This is the payload of ItemCollected. It names what kind of item was collected and which one
    /// it was.
    /// </summary>
    public class CollectData
    {
        public Enums.CollectibleType Type;
        public string Id;
    }
}
