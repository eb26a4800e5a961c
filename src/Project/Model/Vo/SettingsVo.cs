/*
 * User settings that implement ISettingsVo: music and effects levels, quality, language, ad
 * removal, user id, the ConnectedFb flag and a long daily reward time.
 */
using Assets.Scripts.Core.Model.Vo;
using System;

namespace Assets.Scripts.Project.Model.Vo
{
    [Serializable]
    public class SettingsVo : ISettingsVo
    {
        public float Music { get; set; }
        public float Effects { get; set; }
        public short Quality { get; set; }
        public string Language { get; set; }
        public bool RemoveAds { get; set; }
        public int UserId { get; set; }
        public bool ConnectedFb { get; set; }
        public long DailyRewardTime { get; set; }
    }
}
