/*
 * Friends service that builds ten generated entries locally. Load replaces List, fills it with
 * online friends that have random names and ids, and then raises FriendsEvent.DataReady.
 */
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using UnityEngine.SocialPlatforms;


namespace Assets.Scripts.Service.Friends.Imp
{
    public class DummyFriendsService : IFriendsService
    {
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher{ get; set; }

        public List<FriendVo> List { get; private set; }

        public void Load()
        {
            // Each Load starts a new list, so DataReady listeners see only the latest ten entries.
            List = new List<FriendVo>();

            for (int r = 0; r < 10; r++)
            {
                // Int Random.Range excludes its maximum, so ids run from 10000 to 99999; they are
                // not checked for uniqueness.
                List.Add(new FriendVo
                {
                    Username = GetRandom(new[] { "John", "Sally", "Jimmy", "Caroline" })
                    ,
                    State = UserState.Online,
                    Image = null,
                    IsFriend = true,
                    Id= UnityEngine.Random.Range(10000, 100000).ToString()
                });
            }

            dispatcher.Dispatch(FriendsEvent.DataReady);
        }


        private static string GetRandom(IList<string> list)
        {
            // The excluded maximum keeps the index within 0 to Count-1; an empty list would throw.
            return list[Random.Range(0, list.Count)];
        }
    }
}
