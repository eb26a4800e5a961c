/*
 * Pause panel view whose three buttons raise QuitGame, TryAgain and Resume through DispatchDelayed
 * for the mediator; it exposes its dispatcher and panel vo as IPanelView.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.View;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Assets.Scripts.Project.View.Pause {
	public class PauseScreenView : CoreView, IPanelView {
		public void OnQuitGameClick() {
			DispatchDelayed(PauseScreenEvent.QuitGame);
		}

		public void OnTryAgainClick() {
			DispatchDelayed(PauseScreenEvent.TryAgain);
		}

		public void OnResumeClick() {
			DispatchDelayed(PauseScreenEvent.Resume);
		}

		public IPanelVo vo { get; set; }

		IEventDispatcher IPanelView.dispatcher {
			get { return base.dispatcher; }
		}
	}
}
