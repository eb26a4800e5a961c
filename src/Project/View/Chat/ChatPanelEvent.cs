namespace Project.View.Chat
{
	/// <summary>
	/// Send, Report and Block read the view's Message and SelectedVo.
	/// </summary>
	public enum ChatPanelEvent
	{
		Send,
		Report,
		Block,
		Back
	}
}
