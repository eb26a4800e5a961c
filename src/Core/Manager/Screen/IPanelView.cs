/*
 * Panel view contract exposing a strange event dispatcher and its IPanelVo data.
 */
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Assets.Scripts.Core.Manager.Screen
{
	
public interface IPanelView
	{
		IEventDispatcher dispatcher { get; }
		IPanelVo vo { get; set; }
	}
}
