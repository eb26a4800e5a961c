using Assets.Scripts.Project.Model.Player;

namespace Assets.Scripts.Service.Save
{
    /// <summary>
    /// Keeps the player's save on the device. LoadData fills the template given to SetTemplate
    /// and then dispatches SaveEvent.DataReady; GetData returns that template.
    /// </summary>
    public interface ISaveService
    {
        void SetTemplate(IPlayerModel template);
        void LoadData();
        T GetData<T>();
        void SaveGame(IPlayerModel model);
    }
}
