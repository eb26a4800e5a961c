/*
 * Scene contract keyed by SceneLayer: four LoadScene overloads differ only in an optional
 * OnCompleted callback and reload flag and return bool, while Reload, Clear and ClearLayers report
 * through the two delegates declared here.
 */
namespace Assets.Scripts.Core.Manager.Scene
{
	public delegate void OnCompleted(SceneLayer layer);
	public delegate void OnAllCompleted(SceneLayer[] layer);

	public interface ISceneModel
	{
		bool LoadScene(string name, SceneLayer layer, OnCompleted onCompleted, bool reload);
		bool LoadScene(string name, SceneLayer layer, OnCompleted onCompleted);
		bool LoadScene(string name, SceneLayer layer, bool reload);
		bool LoadScene(string name, SceneLayer layer);
		void Reload(SceneLayer layer, OnCompleted onCompleted);
		void Clear(SceneLayer layer, OnCompleted onCompleted);
		void ClearLayers(SceneLayer[] layers, OnAllCompleted onCompleted);
	}
}
