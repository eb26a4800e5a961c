/*
 * Plain data for one leaderboard row: rank index, name, points held as a string, avatar, friend
 * flag, online state and date.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Assets.Scripts.Service.Leaderboard
{
    public class LeaderboardVo
    {
        public int Index;
        public string Username;
        public string Point;
        public Texture2D Image;
        public bool IsFriend;
        public UserState State;
        public System.DateTime Date;
    }
}
