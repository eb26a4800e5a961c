/*
 * Save manager contract; GetData<TModel> returns stored data as the requested model type.
 */
namespace Assets.Scripts.Core.Manager.Save
{
 
public interface ISaveManager
	{
		void Login();
		void Save();
		void Reset();
		TModel GetData<TModel>();
	}
}
