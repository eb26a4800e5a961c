/*
 * Volume control view contract: an event dispatcher, a settable Level, a read-only AudioMixer, and
 * a float-to-float LinearToDecibel method.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine.Audio;

namespace Assets.Scripts.Core.View.Volume
{
    public interface IVolumeControlView
    {
        IEventDispatcher dispatcher { get; }
        float Level { get; set; }
        AudioMixer Mixer { get; }
        float LinearToDecibel(float linear);
    }
}
