/*
 * Internal seam for platform-specific client work. It builds a PlatformConfiguration from the
 * client configuration and creates a TokenClient with a reset flag. Its two other calls act on a
 * native api client pointer.
 */
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native.PInvoke;

namespace GooglePlayGames {
    internal interface IClientImpl {
        PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);
        TokenClient CreateTokenClient(bool reset);
        /// <summary>
        /// Returns nothing directly; the outcome arrives through the callback as a status code
        /// paired with PlayerStats.
        /// </summary>
        void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);
        void SetGravityForPopups(IntPtr apiClient, Gravity gravity);
    }
}
