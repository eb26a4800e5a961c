/*
 * Tests the lobby's chat panel through its view methods against ChatHub, using OtherPlayer as a
 * second account. OtherPlayer is a raw WebSocket client that sends {command, data} JSON frames and
 * reads replies with a timeout. Chat replies arrive over the network rather than on the frame
 * loop, so waits go through Until, which keeps running frames until a condition holds or 5 s pass.
 * Shown reads the panel's list with index 0 as the newest message. OpenChat waits for the socket
 * before tapping the lobby button, then waits for a room to be selected.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using Assets.Scripts.Project.View.Lobby;
using Assets.Scripts.Service.Authentication;
using Assets.Scripts.Service.Chat;
using Assets.Scripts.Service.Chat.Command;
using Assets.Scripts.Service.Chat.Vo;
using GameServer;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Project.View.Chat;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The chat socket answers over the network, not on the frame loop: each test runs frames until what it
	/// waits for has arrived. Sends go out in order and the server answers a connection's frames in order.
	/// </summary>
	public class ChatTests : GameTest
	{
		/// <summary>
		/// The condition is checked before any frame runs, so it can return at once. Otherwise each
		/// round sleeps 1 ms and runs one frame, and the test fails once 5000 ms have passed.
		/// </summary>
		private static void Until(Func<bool> done)
		{
			var watch = Stopwatch.StartNew();
			while (!done())
			{
				Assert.True(watch.ElapsedMilliseconds < 5000, "the chat never answered");
				Thread.Sleep(1);
				EngineLoop.RunFrame();
			}
		}

		/// <summary>Taps the lobby's chat button once the socket is up; the panel enters the first room.</summary>
		private static ChatPanelView OpenChat()
		{
			// The chat button is tapped only after the socket service reports Connected.
			Until(() => Get<ISocketService>().Connected);
			View<LobbyScreenView>().OnClickChat();
			Idle();
			var chat = View<ChatPanelView>();
			// The room selection comes back over the socket, so Idle alone does not wait for it.
			Until(() => chat.SelectedRoom != null);
			return chat;
		}

		/// <summary>The panel's messages, newest first.</summary>
		private static List<ChatResponseVo> Shown(ChatPanelView chat)
		{
			var list = chat.MessageContainer;
			// Each shown item's ChatListItem supplies the Vo it displays, in the list's display
			// order.
			return Enumerable.Range(0, list.ShownItemCount).Select(i => list.GetShownItemByIndex(i).GetComponent<ChatListItem>().Vo).ToList();
		}

		private static void Say(ChatPanelView chat, string text)
		{
			chat.MessageField.text = text;
			// OnSend reads the field, so the text has to be set first; the test below shows the
			// field is cleared after a send.
			chat.OnSend();
		}

		/// <summary>A second player (a second account) on the chat socket, speaking ChatHub's frames by hand.</summary>
		private sealed class OtherPlayer : IDisposable
		{
			/// <summary>
			/// Reused by the report test to match the reported sender.
			/// </summary>
			public const int UserId = 1000;
			private readonly ClientWebSocket _socket = new ClientWebSocket();

			public OtherPlayer(string room)
			{
				var account = new Account {UserId = UserId, Token = "other-token"};
				account.Player.Name = "Other";
				// The account is added under the list's Sync lock before the socket connects and
				// sends auth.
				lock (GameServerHost.Accounts.Sync) GameServerHost.Accounts.All.Add(account);
				_socket.ConnectAsync(new Uri("ws" + GameServerHost.BaseUrl.Substring(4) + "/chat"), CancellationToken.None).Wait();
				Send("auth", new {UserId = UserId.ToString(), account.Token});
				Send("room-join", new {MetaKey = room});
			}

			public void Send(string command, object data)
			{
				// The anonymous type's lower-case names become the frame's command and data keys.
				var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new {command, data}));
				_socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
			}

			/// <summary>The data of the next frame with this command; other frames are skipped.</summary>
			public JToken Next(string command)
			{
				// After 5000 ms the token cancels the pending receive and the await throws, which
				// fails the test rather than leaving it hanging.
				using (var timeout = new CancellationTokenSource(5000))
				{
					var buffer = new byte[65536];
					while (true)
					{
						var result = _socket.ReceiveAsync(new ArraySegment<byte>(buffer), timeout.Token).GetAwaiter().GetResult();
						var frame = JObject.Parse(Encoding.UTF8.GetString(buffer, 0, result.Count));
						// Frames with any other command are read and dropped, so a call returns
						// the first matching frame after earlier reads.
						if ((string) frame["command"] == command) return frame["data"];
					}
				}
			}

			public void Dispose()
			{
				_socket.Dispose();
			}
		}

		[Fact]
		public void ThePanelShowsTheRoomsHistoryAndTradesMessagesWithASecondPlayer()
		{
			var me = int.Parse(Get<IAuthenticationService>().UserId);
			using (var other = new OtherPlayer("general"))
			{
				other.Send("public-chat", new {MetaKey = "general", Message = "before you came"});
				// Waiting for the echo means the server has the message before the panel opens, so
				// it shows as room history.
				other.Next("public-chat");

				var chat = OpenChat();
				Assert.Equal("general", chat.SelectedRoom);
				Until(() => Shown(chat).Count == 1);
				Assert.Equal("before you came", Shown(chat)[0].Message);
				Assert.Equal(ChatListItemType.User, Shown(chat)[0].Type);
				// Two online: the game's own client and OtherPlayer.
				Assert.Equal("2", chat.OnlineUserCount.text);

				Say(chat, "hello");
				Assert.Equal("", chat.MessageField.text);
				var received = other.Next("public-chat");
				Assert.Equal("hello", (string) received["Message"]);
				// The frame the other player receives carries the game account's id as the sender.
				Assert.Equal(me, (int) received["User"]["UserId"]);
				Until(() => Shown(chat).Count == 2);
				Assert.Equal("hello", Shown(chat)[0].Message);
				Assert.Equal(ChatListItemType.Mine, Shown(chat)[0].Type);

				other.Send("public-chat", new {MetaKey = "general", Message = "hi there"});
				// A third message shows only once the socket delivers it, hence the wait.
				Until(() => Shown(chat).Count == 3);
				Assert.Equal("hi there", Shown(chat)[0].Message);
				Assert.Equal("Other", Shown(chat)[0].User.UserName);
				Assert.Equal(ChatListItemType.User, Shown(chat)[0].Type);
			}
		}

		[Fact]
		public void TappingAnotherRoomJoinsItAndShowsItsHistory()
		{
			using (var other = new OtherPlayer("squad"))
			{
				other.Send("public-chat", new {MetaKey = "squad", Message = "squad only"});
				other.Next("public-chat");
				var chat = OpenChat();

				// The second entry of the room list; OpenChat has already entered the first one.
				chat.RoomListContainer.GetChild(1).GetComponent<RoomListItemView>().OnClick();
				Assert.Equal("squad", chat.SelectedRoom);
				Until(() => Shown(chat).Count == 1);
				Assert.Equal("squad only", Shown(chat)[0].Message);

				// The room is entered on the server: the game's message reaches the squad.
				Say(chat, "joined");
				Assert.Equal("joined", (string) other.Next("public-chat")["Message"]);
			}
		}

		[Fact]
		public void AnEmptyMessageIsNotSent()
		{
			var chat = OpenChat();
			// Whitespace only; the single shown message at the end shows it was never sent.
			Say(chat, "   ");
			Say(chat, "real");
			Until(() => Shown(chat).Any(m => m.Message == "real"));
			Assert.Single(Shown(chat));
		}

		[Fact]
		public void FloodingDrawsAWarningThenABanWhoseCountdownGivesTheFieldBack()
		{
			var chat = OpenChat();
			// All six sends go out in one frame, without waiting for any reply.
			for (var i = 1; i <= 6; i++) Say(chat, "spam " + i);
			// The field is hidden once the ban arrives, so the wait ends at the refusal of the
			// sixth message.
			Until(() => !chat.MessageField.gameObject.activeSelf);

			// The 4th message draws the warning; the 6th is refused with a 30 s ban.
			Assert.Equal(new[] {"spam 5", "spam 4", "warn", "spam 3", "spam 2", "spam 1"},
				Shown(chat).Select(m => m.Type == ChatListItemType.Warn ? "warn" : m.Message));
			Assert.True(chat.MessageLabel.gameObject.activeSelf);
			Assert.Contains("30", chat.MessageLabel.text);

			// Idle runs frames until the game is idle, which includes the ban countdown running
			// out.
			Idle();
			Assert.True(chat.MessageField.gameObject.activeSelf);
			Assert.False(chat.MessageLabel.gameObject.activeSelf);
		}

		[Fact]
		public void AReportedMessageReachesTheServerAndIsThanked()
		{
			var me = int.Parse(Get<IAuthenticationService>().UserId);
			using (var other = new OtherPlayer("general"))
			{
				other.Send("public-chat", new {MetaKey = "general", Message = "rude"});
				other.Next("public-chat");
				var chat = OpenChat();
				Until(() => Shown(chat).Count == 1);

				// Index 0 is the only message, the rude one from OtherPlayer.
				chat.MessageContainer.GetShownItemByIndex(0).GetComponent<ChatListItem>().OnReport();
				Until(() => Shown(chat).Count == 2);
				Assert.Equal(ChatListItemType.Report, Shown(chat)[0].Type);
				// Single also checks that exactly one report reached ChatHub.
				var report = ChatHub.Reports.Single();
				Assert.Equal(me, report.ReporterId);
				Assert.Equal(OtherPlayer.UserId, report.ReportedUserId);
				Assert.Equal("rude", report.Message);
			}
		}
	}
}
