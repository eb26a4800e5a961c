/*
 * Other games button event enum; its only member, Click, is 0.
 */
namespace Assets.Scripts.Core.View.OtherGames
{
	public enum OtherGamesButtonEvent
	{
		Click
	}
}
