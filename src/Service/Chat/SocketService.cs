/*
 * Runs the socket on pool threads and hands results back through _mainThreadQueue, which the
 * behaviour empties each frame via Drain. Run connects, authenticates, then reads until the socket
 * closes or fails, and ends by queuing Disconnected either way. Outgoing frames form a task chain
 * in _sending, with _sendLock keeping writes from overlapping. An incoming frame goes first to the
 * oldest reply handler queued for its command, then to that command's single listener.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Service.Authentication;
using Assets.Scripts.Service.Chat.Vo;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Service.Chat
{
    /// <summary>
    /// The chat socket: a WebSocket to /chat on the backend's host. After connecting it sends
    /// the "auth" frame with the signed-in user, then dispatches MelsalinSocketEvent.Connected.
    /// Frames arrive on a background thread and are handed to the listeners on the frame loop,
    /// so game code runs on the main thread.
    /// </summary>
    public class SocketService : ISocketService
    {
        private const string AuthCommand = "auth";
        private const string Path = "/chat";

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        [Inject]
        public IBackendService backendService { get; set; }

        [Inject]
        public IAuthenticationService authService { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        private ClientWebSocket _socket;
        private readonly SemaphoreSlim _sendLock = new SemaphoreSlim(1, 1);
        private readonly ConcurrentQueue<Action> _mainThreadQueue = new ConcurrentQueue<Action>();
        private readonly Dictionary<string, Action<JToken>> _listeners = new Dictionary<string, Action<JToken>>();
        private readonly Dictionary<string, Queue<Action<JToken>>> _replyListeners = new Dictionary<string, Queue<Action<JToken>>>();
        /// <summary>
        /// True from Connect until the main thread handles Connected or Disconnected; Connected
        /// reads false meanwhile, so Send refuses frames while the auth frame is pending.
        /// </summary>
        private bool _connecting;
        private Task _sending = Task.CompletedTask;
        private SocketServiceBehaviour _behaviour;

        public bool Connected
        {
            get { return _socket != null && _socket.State == WebSocketState.Open && !_connecting; }
        }

        public void Connect()
        {
            // Repeated calls while connecting or open do nothing, so they never open a second
            // socket.
            if (_connecting || Connected) return;
            _connecting = true;

            // Made once and kept across reconnects.
            if (_behaviour == null)
            {
                var root = new GameObject("SocketService");
                root.transform.SetParent(contextView.transform);
                _behaviour = root.AddComponent<SocketServiceBehaviour>();
                _behaviour.Service = this;
            }

            // The auth values are read here on the main thread, before the work moves to a pool
            // thread.
            var auth = new AuthVo
            {
                UserId = authService.UserId,
                Token = authService.AccessToken,
                UserName = playerModel.Player != null ? playerModel.Player.Name : null
            };
            _socket = new ClientWebSocket();
            // Run gets the socket as an argument, so a later Connect replacing _socket does not
            // change the socket this run reads from.
            Task.Run(() => Run(_socket, GetAddress(), auth));
        }

        /// <summary>
        /// wss://&lt;backend host&gt;/chat; the GAME_SERVER setting (e.g. http://127.0.0.1:5080)
        /// points it at that server instead.
        /// </summary>
        private Uri GetAddress()
        {
            var gameServer = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (!string.IsNullOrEmpty(gameServer))
            {
                var builder = new UriBuilder(gameServer);
                builder.Scheme = builder.Scheme == "https" ? "wss" : "ws";
                builder.Path = Path;
                return builder.Uri;
            }

            return new Uri("wss://" + backendService.GetServerUrl() + Path);
        }

        private async Task Run(ClientWebSocket socket, Uri address, AuthVo auth)
        {
            try
            {
                await socket.ConnectAsync(address, CancellationToken.None);
                await SendAsync(socket, new MelsalinSocketMessage(AuthCommand, auth));
                // Connected goes out only after the auth frame is sent, and through the queue, so
                // listeners run on the main thread.
                _mainThreadQueue.Enqueue(() =>
                {
                    _connecting = false;
                    dispatcher.Dispatch(MelsalinSocketEvent.Connected);
                });
                // An exception anywhere in connecting, authenticating or reading is logged below
                // and falls through to the Disconnected step.
                await Receive(socket);
            }
            catch (Exception e)
            {
                Debug.LogWarning("Chat socket: " + e.Message);
            }

            // Queued on every exit path; it also clears _connecting, so Connect can try again.
            _mainThreadQueue.Enqueue(() =>
            {
                _connecting = false;
                dispatcher.Dispatch(MelsalinSocketEvent.Disconnected);
            });
        }

        private async Task Receive(ClientWebSocket socket)
        {
            // Long frames arrive in pieces that text collects until EndOfMessage; a 20000-byte
            // frame takes at least three reads and is parsed once.
            var buffer = new byte[8192];
            var text = new StringBuilder();
            while (socket.State == WebSocketState.Open)
            {
                var result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                if (result.MessageType == WebSocketMessageType.Close) break;

                text.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
                if (!result.EndOfMessage) continue;

                var frame = JObject.Parse(text.ToString());
                text.Clear();
                var command = (string) frame["command"];
                // A frame without data gives a JSON null token, so handlers never receive a C#
                // null.
                var data = frame["data"] ?? JValue.CreateNull();
                // Routing waits for Drain, so the listener tables are read on the frame loop, not
                // the receive thread.
                _mainThreadQueue.Enqueue(() => Route(command, data));
            }
        }

        /// <summary>
        /// A reply awaited through Send&lt;T&gt; takes the frame; otherwise the command's listener.
        /// </summary>
        private void Route(string command, JToken data)
        {
            Queue<Action<JToken>> replies;
            // Replies match by command name, first queued to first received; while replies are
            // pending, frames with that command skip the ordinary listener.
            if (_replyListeners.TryGetValue(command, out replies) && replies.Count > 0)
            {
                replies.Dequeue()(data);
                return;
            }

            Action<JToken> listener;
            if (_listeners.TryGetValue(command, out listener))
            {
                listener(data);
            }
        }

        /// <summary>
        /// Runs the queued socket work; called once a frame.
        /// </summary>
        public void Drain()
        {
            Action action;
            while (_mainThreadQueue.TryDequeue(out action))
            {
                // Actions queued while draining run in this same call, since the loop stops only
                // when the queue is empty.
                action();
            }
        }

        public void Send(MelsalinSocketMessage message)
        {
            // The frame is dropped with a warning, not held for later.
            if (!Connected)
            {
                Debug.LogWarning("Chat socket is not connected; " + message.Command + " not sent.");
                return;
            }

            // Each send waits for the one before, so frames go out in the order they were made.
            _sending = SendAfter(_sending, _socket, message);
        }

        private async Task SendAfter(Task previous, ClientWebSocket socket, MelsalinSocketMessage message)
        {
            // Awaiting the previous task keeps frame order; each task catches its own errors, so
            // one failed send does not stop the later ones.
            await previous;
            try
            {
                await SendAsync(socket, message);
            }
            catch (Exception e)
            {
                Debug.LogWarning("Chat socket send: " + e.Message);
            }
        }

        public void Send<T>(MelsalinSocketMessage message, SocketListener<T> listener)
        {
            Queue<Action<JToken>> replies;
            if (!_replyListeners.TryGetValue(message.Command, out replies))
            {
                replies = new Queue<Action<JToken>>();
                _replyListeners.Add(message.Command, replies);
            }

            // Queued before the frame goes out, so a fast reply always finds its handler.
            replies.Enqueue(data => listener(data.ToObject<T>()));
            Send(message);
        }

        public void Listen<T>(string command, SocketListener<T> listener)
        {
            // One listener per command; a second Listen replaces the first.
            _listeners[command] = data => listener(data.ToObject<T>());
        }

        public void RemoveListener(string command)
        {
            _listeners.Remove(command);
        }

        private async Task SendAsync(ClientWebSocket socket, MelsalinSocketMessage message)
        {
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(message));
            // Serializing happens outside the lock; only the socket write is exclusive, shared by
            // the auth frame and chained sends.
            await _sendLock.WaitAsync();
            try
            {
                await socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None);
            }
            finally
            {
                _sendLock.Release();
            }
        }

        /// <summary>
        /// Sent as the auth frame's data; UserName is null when no player is loaded yet.
        /// </summary>
        [Serializable]
        private class AuthVo
        {
            public string UserId;
            public string Token;
            public string UserName;
        }
    }

    /// <summary>
    /// Brings the socket's work onto the frame loop.
    /// </summary>
    public class SocketServiceBehaviour : MonoBehaviour
    {
        public SocketService Service;

        private void Update()
        {
            Service.Drain();
        }
    }
}
