/*
 * Shows one daily reward. On registration it looks up the reward by the key in the panel's
 * RewardPanelVo, writes the amount text and thumbnail into the view, and starts the view's
 * entrance animation. Confirming destroys the screen, and the view's PlayMusic event plays the
 * "chest" sound. On removal it restores the Bullet, Coin and Settings top bar elements and
 * detaches its listeners.
 */
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.DailyReward;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.View.TopBar;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.Reward
{
    public class RewardScreenMediator : EventMediator
    {
        #region Injection
        [Inject] public RewardScreenView view { get; set; }

        [Inject] public IDailyRewardModel dailyRewardModel { get; set; }
        
        [Inject] public IItemModel itemModel { get; set; }
        
        [Inject] public IPurchaseModel purchaseModel { get; set; }
        #endregion

        public override void OnRegister()
        {
            view.dispatcher.AddListener(RewardScreenEvent.Confirm, OnConfirm);
            view.dispatcher.AddListener(RewardScreenEvent.PlayMusic, OnPlayMusic);
            dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, new TopBarElements[0]);
            // view.vo must be a RewardPanelVo. Otherwise `as` gives null and reading RewardKey
            // throws.
            SetReward(dailyRewardModel.GetDailyRewardByKey((view.vo as RewardPanelVo).RewardKey));
            view.Come();
        }

        void SetReward(Model.Vo.DailyRewardVo reward)
        {
            // Coin, bullet and medal amounts get a TextMeshPro sprite tag. Grenade and missile
            // amounts get a trailing X, so 3 shows "3X". Any other type shows the item key instead
            // of an amount.
            if (reward.CurrencyType == CurrencyType.Coin)
            {
                view.Texter.text = reward.RewardAmount + "<sprite name=coin_shop>";
            }
            else if (reward.CurrencyType == CurrencyType.Bullet)
            {
                view.Texter.text = reward.RewardAmount + "<sprite name=bullet>";
            }
            else if (reward.CurrencyType == CurrencyType.Medal)
            {
                view.Texter.text = reward.RewardAmount + "<sprite name=medal>";
            }
            else if(reward.CurrencyType == CurrencyType.Grenade)
            {
                view.Texter.text = reward.RewardAmount + "X";
            }
            else if(reward.CurrencyType == CurrencyType.Missile)
            {
                view.Texter.text = reward.RewardAmount + "X";
            }
            else
            {
                view.Texter.text = reward.ItemKey;
            }

            // An empty ItemKey takes the thumbnail from the purchase data map. Any other value,
            // null included, uses the item model. Both look up by MetaKey.
            if (reward.ItemKey == string.Empty)
            {
                view.Image = purchaseModel.GetByIdFromDataMap(reward.MetaKey).Thumbnail;
            }
            else
            {
                view.Image = itemModel.GetByKey(reward.MetaKey).Asset.Thumbnail;
            }
        }
        void OnConfirm(IEvent payload)
        {
            Destroy(gameObject);
        }

        void OnPlayMusic(IEvent payload)
        {
            dispatcher.Dispatch(AudioEvent.Play, "chest");
        }

        public override void OnRemove()
        {
            // Brings the top bar back to Bullet, Coin and Settings after the empty list sent in
            // OnRegister.
            dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, new []
                {
                    TopBarElements.Bullet,
                    TopBarElements.Coin,
                    TopBarElements.Settings
                }
            );
            
            view.dispatcher.RemoveListener(RewardScreenEvent.Confirm, OnConfirm);
            view.dispatcher.RemoveListener(RewardScreenEvent.PlayMusic, OnPlayMusic);
        }
    }
}
