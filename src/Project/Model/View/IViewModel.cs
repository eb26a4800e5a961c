/*
 * Declares UI helpers: playing audio and changing screens by string key, opening the settings and
 * coin shop panels, laying out the top bar, text lookup by key with optional arguments, and the
 * lobby camera.
 */
using Assets.Scripts.Project.View.Lobby;
using Assets.Scripts.Project.View.TopBar;

namespace Assets.Scripts.Project.Model.View
{
    public interface IViewModel
    {
        void PlayAudio(string key);
        void ChangeScreen(string key);
        void OpenSettingsPanel();
        void OpenCoinShopPanel(object panelVo);
        void ChangeTopBar(TopBarElements[] topBarElements);
        string GetText(string key, object[] args = null);
        LobbyCameraView LobbyCamera { get; set; }
    }
}
