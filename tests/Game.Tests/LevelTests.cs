using System.Linq;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.View.Level;
using Assets.Scripts.Project.View.Lobby;
using Assets.Scripts.Project.View.Team;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class LevelTests : GameTest
	{
		private readonly ITestOutputHelper _out;
		public LevelTests(ITestOutputHelper o) { _out = o; }

		private void Views(string when)
		{
			_out.WriteLine(when + ": " + string.Join(", ", Object.FindObjectsOfType<strange.extensions.mediation.impl.View>().Where(v => v.isActiveAndEnabled).Select(v => v.GetType().Name)));
		}

		[Fact]
		public void Explore()
		{
			View<LobbyScreenView>().OnGameStartClicked();
			Idle();
			Views("after lobby start");
			View<LevelButtonView>().OnClick();
			Idle();
			Views("after level button");
			_out.WriteLine("assigned " + Get<ITeamModel>().AssignedList.Count);
		}
	}
}
