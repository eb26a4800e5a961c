/*
 * Binds one slider to either the music or the effects setting, as the view's IsMusic says. At
 * register it loads the saved level into the slider and pushes it to the mixer. Every later
 * change, a drag or a mute alike, goes through OnUpdate, which writes the setting first and then
 * the mixer.
 */
using Assets.Scripts.Project.Model.Player;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Core.View.Volume
{
    /// <summary>
    /// Keeps the player's music or effects setting and the mixer in step with the slider.
    /// </summary>
    public class VolumeControlMediator : EventMediator
    {
        [Inject]
        public VolumeControlView view { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(VolumeControlEvent.Update, OnUpdate);
            view.dispatcher.AddListener(VolumeControlEvent.ToggleMute, OnToggleMute);
            view.dispatcher.AddListener(VolumeControlEvent.Mute, OnMute);
            view.dispatcher.AddListener(VolumeControlEvent.Unmute, OnUnmute);

            view.Level = view.IsMusic ? playerModel.Settings.Music : playerModel.Settings.Effects;
            Apply();
        }

        private void OnUpdate()
        {
            if (view.IsMusic)
                playerModel.Settings.Music = view.Level;
            else
                playerModel.Settings.Effects = view.Level;
            Apply();
        }

        private void OnToggleMute()
        {
            // The toggle decides by the current level. Any level above 0 mutes; a level of 0
            // restores the level the view kept at its last mute, which is 1 if it never muted.
            if (view.Level > 0f) OnMute();
            else OnUnmute();
        }

        private void OnMute()
        {
            view.Mute();
            OnUpdate();
        }

        private void OnUnmute()
        {
            view.Unmute();
            OnUpdate();
        }

        private void Apply()
        {
            // With no mixer set, only the setting changes. Example: level 0.5 sends about -6 dB to
            // the mixer, and level 0 sends -80 dB.
            if (view.Mixer != null)
                view.Mixer.SetFloat(view.Parameter, view.LinearToDecibel(view.Level));
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(VolumeControlEvent.Update, OnUpdate);
            view.dispatcher.RemoveListener(VolumeControlEvent.ToggleMute, OnToggleMute);
            view.dispatcher.RemoveListener(VolumeControlEvent.Mute, OnMute);
            view.dispatcher.RemoveListener(VolumeControlEvent.Unmute, OnUnmute);
        }
    }
}
