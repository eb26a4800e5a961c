/*
 * Confirm panel view contract adding write-only text setters for the title, description, both
 * button labels and icon to IPanelView.
 */
using Assets.Scripts.Core.Manager.Screen;

namespace Assets.Scripts.Core.View.Confirm
{
	public interface IConfirmPanelView : IPanelView
	{
		string Title { set; }
		string Description { set; }
		string ConfirmButtonLabel { set; }
		string CancelButtonLabel { set; }
		string IconName { set; }
	}
}
