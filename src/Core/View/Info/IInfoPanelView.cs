/*
 * Info panel contract taking an InfoObjects array through lowercase init, plus FixScreen.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Info;

namespace Assets.Scripts.Core.View.Info
{
	public interface IInfoPanelView : IPanelView
	{
		void init(InfoObjects[] data);
		void FixScreen();
	}
}
