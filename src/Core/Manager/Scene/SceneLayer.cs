/*
 * Three scene layers: Background 0, Middle 1, Foreground 2, in declaration order.
 */
namespace Assets.Scripts.Core.Manager.Scene
{
	public enum SceneLayer
	{
		Background,
		Middle,
		Foreground
	}
}
