using System.Linq;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.View.Lobby;
using Assets.Scripts.Project.View.Trooper;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ShopTests : GameTest
	{
		/// <summary>A tap on a lobby trooper: the lobby camera dispatches ClickedTrooperInfo, as its ClickTrooper does.</summary>
		private static void TapLobbyTrooper(PlayerTrooperVo trooper)
		{
			View<LobbyCameraView>().dispatcher.Dispatch(LobbyCameraEvent.ClickedTrooperInfo, trooper);
			Idle();
		}

		[Fact]
		public void TrooperUpgradeTakesMedalsAfterTheServerUpgrades()
		{
			var trooper = Get<ITeamModel>().List[0];
			TapLobbyTrooper(trooper);
			View<TrooperScreenView>().OnTrainClick((int) SkillValueType.Health);
			View<ConfirmPanelView>().OnConfirmClick();

			Assert.Equal(2, trooper.GetSkillLevel(SkillValueType.Health));
			Assert.Equal(40, Get<IWalletModel>().GetBalance(CurrencyType.Medal));
			Assert.Equal(40, Account.Player.Wallet.Balance((int) CurrencyType.Medal));
			Assert.Equal(2, Account.Trooper(trooper.TrooperKey).Levels.First(l => l.SkillValueType == 0).Value);
		}
	}
}
