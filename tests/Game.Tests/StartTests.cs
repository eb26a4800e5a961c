/*
 * Checks that start-up ends in the lobby, with the player model's name matching the server
 * account's.
 */
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.View.Lobby;
using Xunit;

namespace Game.Tests
{
	public class StartTests : GameTest
	{
		[Fact]
		public void StartUpEndsInTheLobbyWithTheModelsFilledFromInit()
		{
			Assert.NotNull(View<LobbyScreenView>());
			Assert.Equal(Account.Player.Name, Get<IPlayerModel>().Player.Name);
		}
	}
}
