/*
 * Declares an internal delegate that reports progress for an id as a double, with a bool callback.
 * It also declares the internal native client interface, which creates token clients and platform
 * configuration, fetches player stats through a status-and-stats callback, and sets the gravity
 * for popups. Both are visible only inside their assembly.
 */
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native.PInvoke;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    internal delegate void ReportProgress(
        string id, double progress, Action<bool> callback);

    /// <summary>
    /// Abstraction of the native client to enable mocking in tests.
    /// </summary>
    internal interface IClientImpl
    {
        TokenClient CreateTokenClient(bool reset);

        PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);

        void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);

        void SetGravityForPopups(IntPtr apiClient, Gravity gravity);
    }
}
