namespace Assets.Scripts.Core.View.Info
{
	
/// <summary>
/// Close is 0 and Next is 1 by declared order.
/// </summary>
public enum InfoPanelEvent
	{
		/// <summary>
		/// panel is closed
		/// </summary>
		Close,
		
		/// <summary>
		/// next button
		/// </summary>
		Next
	}
}
