using System;
using Assets.Scripts.Service.Ad.Enums;

namespace Assets.Scripts.Service.Ad.Vo
{
    /// <summary>
    /// One ad source from the server: its network and format, the zone it serves and the
    /// network's ids. The Melsalin fields describe the server's own video ad.
    /// </summary>
    [Serializable]
    public class AdServiceVo
    {
        public AdServiceType AdServiceType;
        public string Zone;
        public int Duration;
        public int RewardAmount;
        public int SkipButtonDuration;
        public string ZoneId;
        public string AndroidZoneId;
        public string AndroidGameId;
        public string ImpressionLink;
        public string ClickLink;
        public string VideoId;
    }
}
