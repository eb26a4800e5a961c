/*
 * Plain data for one friend: name, SocialPlatforms online state, avatar texture, id and a friend
 * flag.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Assets.Scripts.Service.Friends
{
    public class FriendVo
    {
        public String Username;
        public UserState State;
        public Texture2D Image;
        public String Id;
        public bool IsFriend;
    }
}
