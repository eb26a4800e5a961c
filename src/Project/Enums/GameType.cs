/*
 * Game types: Normal is 0, which makes it the default, and Infinite is 1.
 */
namespace Assets.Scripts.Project.Enums
{
	public enum GameType
	{
		Normal,
		Infinite
	}
}
