using System;

namespace GooglePlayGames.BasicApi {
    /// <summary>
    /// Callback for a received invitation, with a flag saying whether to accept it automatically.
    /// </summary>
    public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, Boolean shouldAutoAccept);
}
