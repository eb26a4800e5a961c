/*
 * Screen model contract holding panel history, a list of ignored names, and history text.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Core.Manager.Screen
{
	public delegate void PanelCallback();
	
	public interface IScreenModel
	{
		List<string> IgnoreHistory { get; set; }
		List<IPanelVo> History { get; set; }
		string GetHistoryData();
	}
}
