/*
 * Drives the help overlay from the InfoPanelVo it was opened with. OnRegister subscribes to the
 * view's Next and Close events and hands the spots to the view. Next asks the view to advance and
 * falls through to OnClose when it cannot, so the Next pressed on the last spot ends the panel.
 */
using Assets.Scripts.Core.Manager.Screen;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Core.View.Info
{
    /// <summary>
    /// Shows the InfoPanelVo's spots; after the last one, or on Close, the panel closes and
    /// OnClose runs.
    /// </summary>
    public class InfoPanelMediator : EventMediator
    {
        [Inject]
        public InfoPanelView view { get; set; }

        private InfoPanelVo Vo
        {
            get { return view.vo as InfoPanelVo; }
        }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(InfoPanelEvent.Next, OnNext);
            view.dispatcher.AddListener(InfoPanelEvent.Close, OnClose);

            if (Vo == null) return;
            view.init(Vo.InfoObjects);
            if (Vo.isTrooperScreen) view.FixScreen();
        }

        private void OnNext()
        {
            // Example: with three spots, the third Next finds no spot left and closes the panel.
            // With none, or with no vo so the view was never given spots, the first Next closes
            // it.
            if (!view.ShowNext()) OnClose();
        }

        private void OnClose()
        {
            var vo = Vo;
            dispatcher.Dispatch(ScreenEvent.Back);
            Destroy(gameObject);
            if (vo != null && vo.OnClose != null) vo.OnClose();
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(InfoPanelEvent.Next, OnNext);
            view.dispatcher.RemoveListener(InfoPanelEvent.Close, OnClose);
        }
    }
}
