/*
 * Drives IBackendService end to end against the local game server and checks how each kind of
 * failure reaches the game. Each request is followed by Idle, which runs frames until the game is
 * idle, so callbacks and bus events have settled before the asserts. Send wraps one GET command
 * and reports whether its callback ran. OddServer points the server environment variable at a
 * loopback HttpListener that gives one fixed status and body, and restores the previous value on
 * Dispose. FreePort supplies the listener's port.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.Services.Enum;
using Assets.Scripts.Project.Services.Vo;
using Assets.Scripts.Project.Services.Vo.Request;
using Assets.Scripts.Project.Services.Vo.Response;
using GameServer;
using Newtonsoft.Json.Linq;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BackendTests : GameTest
	{
		[Fact]
		public void LoginThenInitReachTheirCallbacksWithTheCookieOfTheNewLogin()
		{
			var backend = Get<IBackendService>();
			// Read before the login so the assertion below can show that the session changed.
			var earlierSession = Account.SessionId;
			LoginResponseVo login = null;
			InitVo init = null;

			// The callback keeps the parsed response; if it never runs, login stays null and the
			// first assertion throws.
			var loginRequest = new RequestVo { Command = "login", Type = RequestType.POST.ToString(), Callback = vo => login = vo.Response.GetData<LoginResponseVo>() };
			loginRequest.SetData(new LoginRequestVo(LoginType.DEVICE, SystemInfo.deviceUniqueIdentifier, SystemInfo.deviceUniqueIdentifier, "ANDROID"));
			backend.Request(loginRequest);
			// Login has to finish before init is sent, so init goes out with the cookie the new
			// login set.
			Idle();
			var initRequest = new RequestVo { Command = "init", Type = RequestType.GET.ToString(), Callback = vo => init = vo.Response.GetData<InitVo>() };
			initRequest.SetData(string.Empty);
			backend.Request(initRequest);
			Idle();

			Assert.Equal(Account.UserId, login.UserId);
			// The new login ended the earlier session, so init only answers with the new cookie.
			Assert.NotEqual(earlierSession, Account.SessionId);
			Assert.Equal(Account.Player.Name, init.UserData.Name);
			Assert.Equal(2, init.MissionData.MissionList.Count);
		}

		[Fact]
		public void AnEmptyOrUnparsableBodyShowsCode4000WithoutTheCallback()
		{
			// Both lists start empty and gain one entry per dispatch from here on, so each holds
			// only what these requests cause.
			var codes = Heard(ServerEvent.ResponseCodePanel);
			var errors = Heard(SystemEvent.ServerError);
			// The first body is empty and the second is not JSON; each gets its own OddServer, so
			// the variable is restored between them.
			foreach (var body in new[] { "", "<html>not json</html>" })
			{
				// Status 200 makes parsing the only thing that can fail, which is why the expected
				// code is the parsing one.
				using (new OddServer(200, body))
				{
					Assert.False(Send("wallet"));
				}
			}

			// One entry for each body, in the order they were sent.
			Assert.Equal(new object[] { 4000, 4000 }, codes);
			Assert.Equal(new object[] { ErrorCode.ResponseParsing, ErrorCode.ResponseParsing }, errors);
		}

		[Fact]
		public void CodesOfAnotherDeviceAndOfAnEndedSessionShowTheirAlertWithoutTheCallback()
		{
			var codes = Heard(ServerEvent.ResponseCodePanel);
			// Kept so that exactly this session can be ended at the logout below.
			var session = Account.SessionId;

			// Another device logs in to the same account: this cookie is now stale.
			GameServerHost.Backend.Handle("login", null, JObject.FromObject(new { Type = 0, AccessToken = Account.ExternalId }));
			Assert.False(Send("wallet"));
			Assert.NotNull(View<ConfirmPanelView>());
			// The session itself is ended.
			GameServerHost.Backend.Handle("logout", session, null);
			Assert.False(Send("wallet"));

			// The codes appear in the order of the two cases: the other device first, then the
			// ended session.
			Assert.Equal(new object[] { 1000, 2000 }, codes);
		}

		[Fact]
		public void AServerThatDoesNotAnswerIsLeftForTheOthersThenReportedDown()
		{
			var backend = Get<IBackendService>();
			var changed = Heard(SystemEvent.ServerChanged);
			var errors = Heard(SystemEvent.ServerError);
			// Seeded with the starting URL; the listener below adds the URL in use after each
			// ServerChanged, and the set ignores repeats.
			var tried = new HashSet<string> { backend.GetServerUrl() };
			Context.dispatcher.AddListener(SystemEvent.ServerChanged, () => tried.Add(backend.GetServerUrl()));
			// FreePort releases the port before returning, so nothing listens there and every
			// connection to it fails.
			Environment.SetEnvironmentVariable(GameBoot.ServerVariable, "http://127.0.0.1:" + FreePort());

			Assert.False(Send("wallet"));
			// Two changes plus the starting URL: matching ServerCount in the set shows that no URL
			// came up twice.
			Assert.Equal(2, changed.Count);
			Assert.Equal(BackendService.ServerCount, tried.Count);
			Assert.Equal(new object[] { ErrorCode.ServerDown }, errors);

			// Without a connection no other server is tried; an HTTP error is not retried either.
			Application.internetReachability = NetworkReachability.NotReachable;
			Assert.False(Send("wallet"));
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			using (new OddServer(500, ""))
			{
				Assert.False(Send("wallet"));
			}
			// Still two: neither the missing connection nor the 500 moved the backend to another
			// server.
			Assert.Equal(2, changed.Count);
			Assert.Equal(new object[] { ErrorCode.ServerDown, ErrorCode.NoConnection, ErrorCode.ServerError }, errors);
		}

		/// <summary>Sends a command through the game's BackendService; true when its callback ran.</summary>
		private static bool Send(string command)
		{
			var reached = false;
			var request = new RequestVo { Command = command, Type = RequestType.GET.ToString(), Callback = vo => reached = true };
			request.SetData(string.Empty);
			Get<IBackendService>().Request(request);
			// Frames have to run before the flag is read, because the callback runs on the frame
			// loop.
			Idle();
			return reached;
		}

		private static int FreePort()
		{
			// Port 0 lets the system choose a free loopback port, which is read back and then
			// released.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			var port = ((IPEndPoint) probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		/// <summary>A listener on 127.0.0.1 answering every request with one status and body; GAME_SERVER points at it.</summary>
		private sealed class OddServer : IDisposable
		{
			private readonly HttpListener _listener = new HttpListener();
			private readonly string _server = Environment.GetEnvironmentVariable(GameBoot.ServerVariable);

			public OddServer(int status, string body)
			{
				var url = "http://127.0.0.1:" + FreePort();
				_listener.Prefixes.Add(url + "/");
				_listener.Start();
				Environment.SetEnvironmentVariable(GameBoot.ServerVariable, url);
				// Answers run on a background task, so requests are served while the test pumps
				// frames.
				Task.Run(async () =>
				{
					while (true)
					{
						HttpListenerContext context;
						// Once Dispose closes the listener, GetContextAsync throws and the catch
						// ends the loop.
						try { context = await _listener.GetContextAsync(); }
						catch (Exception) { return; }
						// Every request receives the same status and body; an empty body writes
						// zero bytes.
						var bytes = Encoding.UTF8.GetBytes(body);
						context.Response.StatusCode = status;
						context.Response.OutputStream.Write(bytes, 0, bytes.Length);
						context.Response.Close();
					}
				});
			}

			public void Dispose()
			{
				// The previous server address is restored before the listener closes, so later
				// requests go back to the game server.
				Environment.SetEnvironmentVariable(GameBoot.ServerVariable, _server);
				_listener.Close();
			}
		}
	}
}
