using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Service;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Server
{
    /// <summary>
    /// A Facebook link (new or made before) marks the settings connected, reloads the wallet (the
    /// server gives the free coins on the first link) and tells the lobby and the coin shop, which
    /// take away their Facebook button and free-coins offer.
    /// </summary>
    public class FacebookLinkedCommand : EventCommand
    {
        [Inject]
        public IPlayerModel playerModel { get; set; }

        public override void Execute()
        {
            if ((ServiceType) evt.data != ServiceType.Facebook) return;
            playerModel.Settings.ConnectedFb = true;
            dispatcher.Dispatch(ServerEvent.UpdateWallet);
            dispatcher.Dispatch(ServerResponseEvent.LinkFacebookSuccess);
        }
    }
}
