/*
 * Parameterless completion callback, distinct from the scene OnCompleted, which takes a
 * SceneLayer.
 */
namespace Assets.Scripts.Core.Tools
{
	public delegate void OnCompleted();
}
