/*
 * Exposes the friends List and a Load call; List has no setter here, so callers cannot replace it.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Service.Friends
{
    public interface IFriendsService
    {
        List<FriendVo> List { get; }

        void Load ();
    }
}
