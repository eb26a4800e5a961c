/*
 * Handles the purchase click from one coin shop row. The pseudo-item keyed "facebook" starts a
 * Facebook login through the injected provider, and any other row asks the purchase service to buy
 * the product under its MetaKey.
 */
using Assets.Scripts.Project.Services;
using Assets.Scripts.Service.Authentication.Providers;
using Assets.Scripts.Service.Purchase;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.View.CoinShop
{
	public class CoinShopListItemMediator : EventMediator
	{
		[Inject]
		public CoinShopListItemView view { get; set; }

		[Inject]
		public IPurchaseService purchaseService { get; set; }

		[Inject(Service.ServiceType.Facebook)]
		public IAuthenticationProvider authenticationService { get; set; }

		public override void OnRegister()
		{
			view.dispatcher.AddListener(PurchasingEvent.Started, OnPurchaseStarted);
		}

		private void OnPurchaseStarted(IEvent payload)
		{
			// CoinShopScreenMediator inserts this key as a free reward row for players not linked
			// to Facebook.
			if (view.Vo.MetaKey == "facebook")
			{
				authenticationService.Login();
			}
			else
			{
				purchaseService.Buy(view.Vo.MetaKey);
			}
		}

		public override void OnRemove()
		{
			view.dispatcher.RemoveListener(PurchasingEvent.Started, OnPurchaseStarted);
		}
	}
}
