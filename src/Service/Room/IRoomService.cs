/*
 * Room contract. Three delegate types carry join, leave and list-update notices through settable
 * properties. Init, RefreshList, Join and Leave act on rooms, while GetByKey, GetList and
 * UpdateUserCount read rooms or change a room's user count, each keyed by a string.
 */
using System.Collections.Generic;
using Assets.Scripts.Service.Chat.Vo;
using Service.Room;

namespace Assets.Scripts.Service.Room
{
    public delegate void UserJoinedAction(UserJoinedResponseVo vo);

    public delegate void UserLeftAction(UserLeftResponseVo vo);

    public delegate void ListUpdatedAction();

    public interface IRoomService
    {
        void Init ();
        void RefreshList ();
        void Join ( string key );

        UserLeftAction OnUserLeftAction { get; set; }
        UserJoinedAction OnUserJoinedAction { get; set; }
        ListUpdatedAction OnListUpdatedAction { get; set; }


        void Leave ();
        void Leave ( string key );
        MelsalinRoom GetByKey ( string key );
        List<MelsalinRoom> GetList ();
        void UpdateUserCount ( string key, int amount );
    }
}
