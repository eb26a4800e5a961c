/*
 * Screen events: ShowLoader 0, HideLoader 1, OpenPanel 2, Back 3.
 */
namespace Assets.Scripts.Core.Manager.Screen
{
	
public enum ScreenEvent
	{
		ShowLoader,
		HideLoader,
		OpenPanel,
		Back
	}
}
