/*
 * Declares a video ad player with Load by video id, Play and ShowSkip with a duration. Its skip,
 * completion and click callbacks are SkipHandler properties, so each assignment replaces the
 * previous handler.
 */
using UnityEngine;

namespace Assets.Scripts.Service.Ad.Player
{
    public interface IAdVideoPlayer
    {
        void Load(string videoId);

        SkipHandler OnSkip { get; set; }
        SkipHandler OnCompleted { get; set; }
        SkipHandler OnClick { get; set; }
        Camera Camera { set; }

        void Play();

        void ShowSkip(int duration);
    }

    public delegate void SkipHandler();
}
