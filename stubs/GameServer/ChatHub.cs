// Stand-in for the game's chat server: the WebSocket behind /chat. Frames are JSON {"command", "data"}.
// A client first sends "auth" {UserId, Token, UserName}: the login's user id and token (a mismatch with the
// server's accounts closes the socket). Then it lists rooms ("room-list"), joins and leaves one
// ("room-join"/"room-leave" {MetaKey}, announced to everyone as "room-user-joined"/"room-user-left"), asks for a
// room's history ("chat-history" {MetaKey} -> {List}), sends messages ("public-chat" {MetaKey, Message}, broadcast
// to the room's members as {Id, User, Message}), and reports a message ("chat-report" {MessageId} -> {Complained}).
// Flood control: the 4th message within 10 s draws a warning, a 6th within 10 s a 30 s ban ("chat-flood-warn"
// {ChatStatus: 1 warn / 2 ban, BanSecondLeft}); messages sent while banned are dropped.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class ChatReport
    {
        public string MessageId;
        public int ReporterId;
        public int ReportedUserId;
        public string Message;
    }

    public static class ChatHub
    {
        private const int HistorySize = 50;
        private const int FloodWindowSeconds = 10;
        private const int WarnAt = 4;
        private const int BanAbove = 5;
        private const int BanSeconds = 30;

        private static readonly string[][] Rooms =
        {
            new[] { "general", "General" },
            new[] { "squad", "Squad" },
            new[] { "help", "Help" }
        };

        private class Client
        {
            public WebSocket Socket;
            public readonly SemaphoreSlim SendLock = new SemaphoreSlim(1, 1);
            public int UserId;
            public string UserName;
            public string Room;
            public readonly List<DateTime> Sent = new List<DateTime>();
            public DateTime BannedUntil;
        }

        private class ChatMessage
        {
            public string Id;
            public string Room;
            public int UserId;
            public string UserName;
            public string Message;
        }

        private static readonly object Sync = new object();
        private static readonly List<Client> Clients = new List<Client>();
        private static readonly Dictionary<string, List<ChatMessage>> History = new Dictionary<string, List<ChatMessage>>();
        private static readonly List<ChatReport> ReportList = new List<ChatReport>();
        private static int _nextMessageId;

        /// <summary>The reports received so far.</summary>
        public static List<ChatReport> Reports
        {
            get { lock (Sync) return ReportList.ToList(); }
        }

        /// <summary>Forgets history and reports (a fresh server run).</summary>
        public static void Reset()
        {
            lock (Sync)
            {
                History.Clear();
                ReportList.Clear();
            }
        }

        public static async Task Handle(WebSocket socket)
        {
            var client = new Client { Socket = socket };
            lock (Sync) Clients.Add(client);
            try
            {
                var buffer = new byte[8192];
                var text = new StringBuilder();
                while (socket.State == WebSocketState.Open)
                {
                    var result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
                        break;
                    }

                    text.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
                    if (!result.EndOfMessage) continue;
                    var frame = JObject.Parse(text.ToString());
                    text.Clear();
                    await Dispatch(client, (string)frame["command"], frame["data"] as JObject ?? new JObject());
                }
            }
            catch (WebSocketException)
            {
            }
            finally
            {
                string room;
                lock (Sync)
                {
                    Clients.Remove(client);
                    room = client.Room;
                    client.Room = null;
                }
                if (room != null) await Announce("room-user-left", room, client);
            }
        }

        private static async Task Dispatch(Client client, string command, JObject data)
        {
            if (command != "auth" && client.UserId == 0) return;
            switch (command)
            {
                case "auth":
                    if (!Authenticate(client, data))
                        await client.Socket.CloseAsync(WebSocketCloseStatus.PolicyViolation, "auth", CancellationToken.None);
                    break;
                case "room-list":
                    await Send(client, "room-list", RoomList());
                    break;
                case "room-join":
                    await Join(client, (string)data["MetaKey"]);
                    break;
                case "room-leave":
                    await Leave(client, (string)data["MetaKey"]);
                    break;
                case "chat-history":
                    await Send(client, "chat-history", new { List = HistoryOf((string)data["MetaKey"]) });
                    break;
                case "public-chat":
                    await Chat(client, (string)data["MetaKey"], (string)data["Message"]);
                    break;
                case "chat-report":
                    await Report(client, (string)data["MessageId"]);
                    break;
            }
        }

        /// <summary>The user id and login token must match an account of the running server.</summary>
        private static bool Authenticate(Client client, JObject data)
        {
            int userId;
            int.TryParse((string)data["UserId"], out userId);
            var account = GameServerHost.Accounts == null ? null : GameServerHost.Accounts.ById(userId);
            if (account == null || account.Token == null || account.Token != (string)data["Token"]) return false;

            client.UserId = userId;
            client.UserName = account.Player.Name ?? (string)data["UserName"];
            return true;
        }

        private static object RoomList()
        {
            lock (Sync)
            {
                return Rooms.Select(r => new
                {
                    MetaKey = r[0],
                    RoomName = r[1],
                    UserCount = Clients.Count(c => c.Room == r[0])
                }).ToList();
            }
        }

        private static async Task Join(Client client, string room)
        {
            if (Rooms.All(r => r[0] != room) || client.Room == room) return;
            if (client.Room != null) await Leave(client, client.Room);
            lock (Sync) client.Room = room;
            await Announce("room-user-joined", room, client);
        }

        private static async Task Leave(Client client, string room)
        {
            lock (Sync)
            {
                if (client.Room != room) return;
                client.Room = null;
            }
            await Announce("room-user-left", room, client);
        }

        /// <summary>Joins and leaves go to every client, so each keeps its room counts.</summary>
        private static Task Announce(string command, string room, Client client)
        {
            List<Client> all;
            lock (Sync) all = Clients.ToList();
            var data = new { MetaKey = room, User = Profile(client.UserId, client.UserName) };
            return Task.WhenAll(all.Select(c => Send(c, command, data)));
        }

        private static List<object> HistoryOf(string room)
        {
            lock (Sync)
            {
                List<ChatMessage> list;
                if (room == null || !History.TryGetValue(room, out list)) return new List<object>();
                return list.Select(Response).ToList();
            }
        }

        private static async Task Chat(Client client, string room, string message)
        {
            if (Rooms.All(r => r[0] != room)) return;

            var now = DateTime.UtcNow;
            int count;
            lock (Sync)
            {
                if (client.BannedUntil > now)
                {
                    count = -1;
                }
                else
                {
                    client.Sent.RemoveAll(t => (now - t).TotalSeconds >= FloodWindowSeconds);
                    client.Sent.Add(now);
                    count = client.Sent.Count;
                    if (count > BanAbove)
                    {
                        client.BannedUntil = now.AddSeconds(BanSeconds);
                        client.Sent.Clear();
                    }
                }
            }

            if (count == -1 || count > BanAbove)
            {
                var left = (int)Math.Ceiling((client.BannedUntil - now).TotalSeconds);
                await Send(client, "chat-flood-warn", new { ChatStatus = 2, BanSecondLeft = left });
                return;
            }

            if (count == WarnAt) await Send(client, "chat-flood-warn", new { ChatStatus = 1, BanSecondLeft = 0 });

            var entry = new ChatMessage
            {
                Id = Interlocked.Increment(ref _nextMessageId).ToString(),
                Room = room,
                UserId = client.UserId,
                UserName = client.UserName,
                Message = message
            };
            List<Client> members;
            lock (Sync)
            {
                List<ChatMessage> list;
                if (!History.TryGetValue(room, out list)) History[room] = list = new List<ChatMessage>();
                list.Add(entry);
                if (list.Count > HistorySize) list.RemoveAt(0);
                members = Clients.Where(c => c.Room == room).ToList();
            }

            var response = Response(entry);
            await Task.WhenAll(members.Select(c => Send(c, "public-chat", response)));
        }

        private static async Task Report(Client client, string messageId)
        {
            ChatMessage reported;
            lock (Sync)
            {
                reported = History.Values.SelectMany(l => l).FirstOrDefault(m => m.Id == messageId);
                if (reported != null)
                {
                    ReportList.Add(new ChatReport
                    {
                        MessageId = messageId,
                        ReporterId = client.UserId,
                        ReportedUserId = reported.UserId,
                        Message = reported.Message
                    });
                }
            }

            await Send(client, "chat-report", new { Complained = reported != null });
        }

        private static object Response(ChatMessage m)
        {
            return new { m.Id, User = Profile(m.UserId, m.UserName), m.Message };
        }

        private static object Profile(int userId, string userName)
        {
            return new { UserId = userId, UserName = userName };
        }

        private static async Task Send(Client client, string command, object data)
        {
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { command, data }));
            await client.SendLock.WaitAsync();
            try
            {
                if (client.Socket.State == WebSocketState.Open)
                    await client.Socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None);
            }
            catch (WebSocketException)
            {
            }
            finally
            {
                client.SendLock.Release();
            }
        }
    }
}
