using System.Collections;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Core.View
{
    /// <summary>
    /// EventView whose button events can be sent on the next frame, after the tap itself has
    /// finished. The wait counts frames, so it also ends while the game is paused.
    /// </summary>
    public class CoreView : EventView
    {
        public void DispatchDelayed(object evt)
        {
            StartCoroutine(DispatchNextFrame(evt));
        }

        private IEnumerator DispatchNextFrame(object evt)
        {
            yield return null;
            dispatcher.Dispatch(evt);
        }
    }
}
