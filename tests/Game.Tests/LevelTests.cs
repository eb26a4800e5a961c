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
			var b = View<LevelButtonView>();
			_out.WriteLine("btn " + b.Id + " sel " + b.Selected + " scale " + b.transform.localScale.x + " locked " + b.Locked);
			Context.dispatcher.AddListener(GamePlayEvent.GoSelectTeamScreen, () => _out.WriteLine("GoSelectTeamScreen"));
			Context.dispatcher.AddListener(ScreenEvent.OpenPanel, e => _out.WriteLine("open " + ((IPanelVo)((strange.extensions.dispatcher.eventdispatcher.api.IEvent)e).data).Name));
			b.OnClick();
			Idle();
			Views("after level button");
 			foreach (var g in Object.FindObjectsOfType<TeamScreenView>()) _out.WriteLine("team view " + g.gameObject.activeInHierarchy + " self " + g.gameObject.activeSelf + " parent " + (g.transform.parent == null ? "-" : g.transform.parent.name + " " + g.transform.parent.gameObject.activeInHierarchy));
 			try { Context.dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo { Name = "TeamScreen" }); } catch (System.Exception e) { _out.WriteLine(e.ToString()); }
			Views("after open");
			var pf = Resources.Load<GameObject>("Screens/TeamScreen");
			_out.WriteLine("prefab " + (pf == null ? "null" : string.Join(",", pf.GetComponents<Component>().Select(c => c.GetType().Name))));
			foreach (var l in Object.FindObjectsOfType<Assets.Scripts.Core.Manager.Screen.ScreenManager>()) foreach (var t in l.Layers) foreach (Transform ch in t) _out.WriteLine("layer child " + ch.name + " " + ch.gameObject.activeSelf + " " + ch.gameObject.activeInHierarchy + " " + string.Join(",", ch.GetComponents<Component>().Select(c => c.GetType().Name)) + " layer active " + t.gameObject.activeInHierarchy);
			_out.WriteLine("assigned " + Get<ITeamModel>().AssignedList.Count);
		}
	}
}
