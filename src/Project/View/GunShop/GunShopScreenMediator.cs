/*
 * Mediates the gun shop screen. On register it shows Coin and Medal in the top bar, plays the
 * button sound and dispatches ShowTrooper. Leaving happens through OnBack, reached from the global
 * CloseGunShop event or the view's Back event. OnBack updates the inventory, steps the screen
 * stack back and destroys this object. OnRemove dispatches ShowTrooper again, reduces the top bar
 * to Medal only and removes every listener added here.
 */
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.View.Trooper;
using Assets.Scripts.Service.Tracking;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.View.GunShop
{
    public class GunShopScreenMediator : EventMediator
    {
        [Inject] public GunShopScreenView view { get; set; }
        [Inject] public ITrackingService trackingService { get; set; }
        
        public override void OnRegister()
        {
            dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, new[]
            {
                TopBar.TopBarElements.Coin, 
                TopBar.TopBarElements.Medal
            });
            
            dispatcher.Dispatch(AudioEvent.Play, "button");
            
            // CloseGunShop arrives on the global dispatcher, Back on the view's dispatcher. Both
            // go to OnBack, so each route has to be removed in OnRemove.
            dispatcher.AddListener(GamePlayEvent.CloseGunShop, OnBack);
            view.dispatcher.AddListener(ShopScreenEvent.Back, OnBack);
            view.dispatcher.AddListener(ShopScreenEvent.EffectSound, OnEffectSound);
            
            dispatcher.Dispatch(TrooperRotateEvent.ShowTrooper);
        }

        private void OnEffectSound(IEvent payload)
        {
            // The payload data is cast straight to string, so the sender must put the sound key
            // there.
            string key = (string)payload.data;
            dispatcher.Dispatch(AudioEvent.Play, key);
        }

        private void OnBack(IEvent payload)
        {
            dispatcher.Dispatch(AudioEvent.Play, "button");
            // Updates the inventory before ScreenEvent.Back and before this object is destroyed.
            dispatcher.Dispatch(GamePlayEvent.UpdateInventory);
            dispatcher.Dispatch(ScreenEvent.Back);
            UnityEngine.Object.Destroy(gameObject);
        }

        public override void OnRemove()
        {
            dispatcher.Dispatch(TrooperRotateEvent.ShowTrooper);
            
            dispatcher.RemoveListener(GamePlayEvent.CloseGunShop, OnBack);
            
            // Leaves only Medal in the top bar, narrowing the Coin and Medal set from OnRegister.
            dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, new[] {TopBar.TopBarElements.Medal});
            
            view.dispatcher.RemoveListener(ShopScreenEvent.Back, OnBack);
            view.dispatcher.RemoveListener(ShopScreenEvent.EffectSound, OnEffectSound);
        }
    }
}
