using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServer;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Boots the game as the host does: a fresh stand-in server on 127.0.0.1, fresh PlayerPrefs, the main scene,
	/// then frames until the start-up chain is idle. Each test gets its own game.
	/// </summary>
	public abstract class GameTest : IDisposable
	{
		protected GameTest()
		{
			EngineLoop.Reset();
			var data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(data);
			Environment.SetEnvironmentVariable("UNITY_DATA_PATH", data);
			Environment.SetEnvironmentVariable(GameBoot.ServerVariable, GameServerHost.StartAsync().GetAwaiter().GetResult());
			GameBoot.Boot();
			Idle();
		}

		protected static MVCSContext Context { get { return (MVCSContext) strange.extensions.context.impl.Context.firstContext; } }

		protected static T Get<T>() { return Context.injectionBinder.GetInstance<T>(); }

		protected static void Dispatch(object evt, object data = null)
		{
			Context.dispatcher.Dispatch(evt, data);
			Idle();
		}

		protected static void Idle() { Assert.True(EngineLoop.RunUntilIdle(), "the game never went idle"); }

		/// <summary>A tap on a view's button: its method, then frames until idle.</summary>
		protected static void Tap(Action tap)
		{
			tap();
			Idle();
		}

		/// <summary>The data of every dispatch of evt on the context bus from now on.</summary>
		protected static List<object> Heard(object evt)
		{
			var heard = new List<object>();
			Context.dispatcher.AddListener(evt, (IEvent e) => heard.Add(e.data));
			return heard;
		}

		/// <summary>The active view of type T (a panel or a scene object).</summary>
		protected static T View<T>() where T : Component
		{
			return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(v => v.gameObject.activeInHierarchy);
		}

		protected static Account Account { get { return GameServerHost.Accounts.All.Single(); } }

		public void Dispose()
		{
			EngineLoop.Reset();
			GameServerHost.StopAsync().GetAwaiter().GetResult();
		}
	}
}
