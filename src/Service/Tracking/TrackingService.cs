using UnityEngine;

namespace Assets.Scripts.Service.Tracking
{
    /// <summary>
    /// No analytics service is at hand, so every event goes to the log.
    /// </summary>
    public class TrackingService : ITrackingService
    {
        public void Event(string category, string action, string label = null, string label2 = null)
        {
            var text = "Tracking: " + category + " / " + action;
            if (label != null) text += " / " + label;
            if (label2 != null) text += " / " + label2;
            Debug.Log(text);
        }
    }
}
