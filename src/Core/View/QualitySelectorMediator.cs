/*
 * Shows the saved quality level on the bars at register. On a bar tap it stores the level, applies
 * it through Unity's QualitySettings and relights the bars.
 */
using Assets.Scripts.Project.Model.Player;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Core.View
{
    /// <summary>
    /// Applies the quality level tapped and keeps it in the player's settings.
    /// </summary>
    public class QualitySelectorMediator : EventMediator
    {
        [Inject]
        public QualitySelectorView view { get; set; }

        [Inject]
        public IPlayerModel playerModel { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(QualitySelectorEvent.Update, OnUpdate);
            view.SetLevel(playerModel.Settings.Quality);
        }

        private void OnUpdate(IEvent payload)
        {
            // The data must be the boxed int the view sends; a different type throws here. The
            // setting keeps the level as a short, so level 3 is stored as 3 and lights bars 0 to
            // 3.
            var level = (int)payload.data;
            playerModel.Settings.Quality = (short)level;
            QualitySettings.SetQualityLevel(level);
            view.SetLevel(level);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(QualitySelectorEvent.Update, OnUpdate);
        }
    }
}
