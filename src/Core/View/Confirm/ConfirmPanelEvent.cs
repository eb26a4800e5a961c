namespace Assets.Scripts.Core.View.Confirm
{
	
/// <summary>
/// Cancel is declared first, so Cancel is 0 and Confirm is 1.
/// </summary>
public enum ConfirmPanelEvent
	{
		/// <summary>
		/// panel is closed with cancel button
		/// </summary>
		Cancel,
		
		/// <summary>
		/// panel is closed with confirm button
		/// </summary>
		Confirm
	}
}
