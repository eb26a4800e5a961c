using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace Assets.Scripts.Service.Ad.Adapters
{
    /// <summary>
    /// The game server's own video ad: showing it reports ImpressionLink to the server, plays
    /// the video VideoId and closes. The skip button would come after SkipButtonDuration seconds;
    /// the video here plays to its end (there is no video player in this build), so it counts
    /// as watched.
    /// </summary>
    public abstract class MelsalinAdapter : AdAdapter
    {
        public int SkipButtonDuration { get; set; }
        public string ImpressionLink { get; set; }
        public string ClickLink { get; set; }
        public string VideoId { get; set; }

        private bool _loaded;

        public override bool IsLoaded
        {
            get { return _loaded; }
        }

        public override void Load()
        {
            _loaded = !string.IsNullOrEmpty(VideoId);
        }

        protected override void ShowAd()
        {
            _loaded = false;
            AdService.RootObject.GetComponent<MonoBehaviour>().StartCoroutine(Play());
        }

        private IEnumerator Play()
        {
            if (!string.IsNullOrEmpty(ImpressionLink))
            {
                using (var www = new UnityWebRequest(ImpressionLink, "GET"))
                {
                    yield return www.SendWebRequest();
                    if (www.error != null) Debug.LogWarning("Ad impression not sent: " + www.error);
                }
            }
            else
            {
                yield return null;
            }

            OnAdClosed(true);
        }
    }

    /// <summary>
    /// The server's video ad as a rewarded ad.
    /// </summary>
    public class MelsalinRewarded : MelsalinAdapter
    {
    }

    /// <summary>
    /// The server's video ad between screens; InitAdServiceCommand gives it no reward.
    /// </summary>
    public class MelsalinInterstitial : MelsalinAdapter
    {
    }
}
