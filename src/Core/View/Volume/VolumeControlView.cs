using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Assets.Scripts.Core.View.Volume
{
    /// <summary>
    /// Slider for the music or the effects volume, as IsMusic says. The level is linear, 0 to 1;
    /// the mixer parameter Parameter takes it in decibels.
    /// </summary>
    public class VolumeControlView : EventView, IVolumeControlView
    {
        public Slider Slider;
        public AudioMixer mixer;
        public string Parameter = "Music";
        public bool IsMusic = true;

        private float _unmutedLevel = 1f;

        public float Level
        {
            get { return Slider.value; }
            set { Slider.value = value; }
        }

        public AudioMixer Mixer
        {
            get { return mixer; }
        }

        /// <summary>
        /// 1 is 0 dB; 0 is -80 dB, silence.
        /// </summary>
        public float LinearToDecibel(float linear)
        {
            return linear > 0.0001f ? 20f * (float)System.Math.Log10(linear) : -80f;
        }

        public void OnValueChanged()
        {
            dispatcher.Dispatch(VolumeControlEvent.Update);
        }

        public void OnMuteClick()
        {
            dispatcher.Dispatch(VolumeControlEvent.ToggleMute);
        }

        public void Mute()
        {
            if (Level > 0f) _unmutedLevel = Level;
            Level = 0f;
        }

        public void Unmute()
        {
            Level = _unmutedLevel;
        }
    }
}
