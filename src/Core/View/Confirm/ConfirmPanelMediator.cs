/*
 * Wires a confirm panel's two buttons to the vo the panel was opened with. OnRegister subscribes
 * to the view's local Confirm and Cancel events and copies the vo's texts into the view. Each
 * button handler reads the vo, closes the panel, then runs that vo's matching callback. OnRemove
 * drops both listeners.
 */
using Assets.Scripts.Core.Manager.Screen;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Core.View.Confirm
{
    /// <summary>
    /// Fills the panel from its ConfirmPanelVo, runs OnConfirm or OnCancel for the button pressed,
    /// then closes the panel.
    /// </summary>
    public class ConfirmPanelMediator : EventMediator
    {
        [Inject]
        public ConfirmPanelView view { get; set; }

        private ConfirmPanelVo Vo
        {
            get { return view.vo as ConfirmPanelVo; }
        }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(ConfirmPanelEvent.Confirm, OnConfirm);
            view.dispatcher.AddListener(ConfirmPanelEvent.Cancel, OnCancel);

            // With no ConfirmPanelVo (none set, or a vo of another type) the panel keeps its
            // prefab texts, but both buttons still close it.
            if (Vo == null) return;
            view.Title = Vo.Title;
            view.Description = Vo.Description;
            view.ConfirmButtonLabel = Vo.ButtonLabel;
            view.CancelButtonLabel = Vo.CancelButtonLabel;
            view.IconName = Vo.IconName;
        }

        private void OnConfirm()
        {
            // The vo is taken before Close runs, and Unity's Destroy only takes effect at the end
            // of the frame, so the callback still runs after ScreenEvent.Back has been sent.
            var vo = Vo;
            Close();
            if (vo != null && vo.OnConfirm != null) vo.OnConfirm();
        }

        private void OnCancel()
        {
            var vo = Vo;
            Close();
            if (vo != null && vo.OnCancel != null) vo.OnCancel();
        }

        private void Close()
        {
            dispatcher.Dispatch(ScreenEvent.Back);
            Destroy(gameObject);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(ConfirmPanelEvent.Confirm, OnConfirm);
            view.dispatcher.RemoveListener(ConfirmPanelEvent.Cancel, OnCancel);
        }
    }
}
