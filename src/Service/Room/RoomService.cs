/*
 * Keeps the chat room list and the key of the room the player is in, driven by socket messages.
 * Init must run first: it waits for the socket's Connected event, which clears the current room
 * and registers handlers for the list and for users joining or leaving. RefreshList, Join and
 * Leave only send commands, and the list changes only when the server's messages arrive. A
 * user-joined or user-left message shifts one room's UserCount by one before the matching callback
 * runs, and each update of the list made here fires OnListUpdatedAction.
 */
using System.Collections.Generic;
using Assets.Scripts.Service.Chat;
using Assets.Scripts.Service.Chat.Vo;
using Service.Room;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Assets.Scripts.Service.Room
{
    /// <summary>
    /// The chat rooms over the socket: the list with user counts, and the one room the player
    /// is in. Joining a room leaves the previous one on the server.
    /// </summary>
    public class RoomService : IRoomService
    {
        private const string ListCommand = "room-list";
        private const string JoinCommand = "room-join";
        private const string LeaveCommand = "room-leave";
        private const string UserJoinedCommand = "room-user-joined";
        private const string UserLeftCommand = "room-user-left";

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        [Inject]
        public ISocketService socketService { get; set; }

        public UserLeftAction OnUserLeftAction { get; set; }
        public UserJoinedAction OnUserJoinedAction { get; set; }
        public ListUpdatedAction OnListUpdatedAction { get; set; }

        private List<MelsalinRoom> _list = new List<MelsalinRoom>();
        private string _currentKey;

        public void Init ()
        {
            dispatcher.AddListener(MelsalinSocketEvent.Connected, OnConnected);
        }

        /// <summary>
        /// Listeners are set again on every connection, as ChatService does.
        /// </summary>
        private void OnConnected()
        {
            // A new connection starts with no current room, so the parameterless Leave sends
            // nothing until Join is called again.
            _currentKey = null;
            socketService.Listen<List<MelsalinRoom>>(ListCommand, OnList);
            socketService.Listen<UserJoinedResponseVo>(UserJoinedCommand, OnUserJoined);
            socketService.Listen<UserLeftResponseVo>(UserLeftCommand, OnUserLeft);
        }

        public void RefreshList ()
        {
            socketService.Send(new MelsalinSocketMessage(ListCommand, null));
        }

        public void Join ( string key )
        {
            // The key is stored as soon as the request goes out; no reply from the server is
            // awaited before it counts as current.
            _currentKey = key;
            socketService.Send(new MelsalinSocketMessage(JoinCommand, new JoinRoomRequestVo(key)));
        }

        public void Leave ()
        {
            if (_currentKey != null) Leave(_currentKey);
        }

        public void Leave ( string key )
        {
            // Leaving some other room keeps the current key. For example, with "a" current,
            // Leave("b") sends the leave for "b" and "a" stays current.
            if (_currentKey == key) _currentKey = null;
            socketService.Send(new MelsalinSocketMessage(LeaveCommand, new JoinRoomRequestVo(key)));
        }

        public MelsalinRoom GetByKey ( string key )
        {
            // Gives null when no room has the key, as happens before the first room-list message
            // arrives.
            return _list.Find(room => room.MetaKey == key);
        }

        public List<MelsalinRoom> GetList ()
        {
            // This is the live list, not a copy. Each room-list message replaces it with a new
            // one, so a reference held by a caller goes stale.
            return _list;
        }

        public void UpdateUserCount ( string key, int amount )
        {
            var room = GetByKey(key);
            // Counts for rooms that are not in the current list are dropped, and no list callback
            // fires.
            if (room == null) return;

            room.UserCount += amount;
            if (OnListUpdatedAction != null) OnListUpdatedAction();
        }

        private void OnList(List<MelsalinRoom> list)
        {
            // A null payload becomes an empty list, so GetByKey and GetList never work on null.
            _list = list ?? new List<MelsalinRoom>();
            if (OnListUpdatedAction != null) OnListUpdatedAction();
        }

        private void OnUserJoined(UserJoinedResponseVo vo)
        {
            // For example, a room at UserCount 3 goes to 4, and OnListUpdatedAction fires before
            // OnUserJoinedAction.
            UpdateUserCount(vo.MetaKey, 1);
            if (OnUserJoinedAction != null) OnUserJoinedAction(vo);
        }

        private void OnUserLeft(UserLeftResponseVo vo)
        {
            UpdateUserCount(vo.MetaKey, -1);
            if (OnUserLeftAction != null) OnUserLeftAction(vo);
        }
    }
}
