/*
 * Callback handing over a TurnBasedMatch with a flag saying whether to launch it automatically.
 */
using System;

namespace GooglePlayGames.BasicApi.Multiplayer {
    public delegate void MatchDelegate(TurnBasedMatch match, Boolean shouldAutoLaunch);
}
