using System;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Context;
using Assets.Scripts.Project.View.ServerLoading;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Plays Unity's part at start-up: the stand-in game server, then the main scene (the root object
/// with MainContextView, the screen manager with its layers and loading indicator, the server
/// loading overlay, the UI's event system). The host and the tests boot the game through here.
/// </summary>
public static class GameBoot
{
    public const string ServerVariable = "GAME_SERVER";

    /// <summary>
    /// Starts the stand-in game server on a free 127.0.0.1 port and points GAME_SERVER at it,
    /// unless GAME_SERVER is already set. Returns the server address in use.
    /// </summary>
    public static string StartServer()
    {
        var current = Environment.GetEnvironmentVariable(ServerVariable);
        if (!string.IsNullOrEmpty(current)) return current;

        var url = GameServer.GameServerHost.StartAsync(0).GetAwaiter().GetResult();
        Environment.SetEnvironmentVariable(ServerVariable, url);
        // A fresh server knows no account, so the device starts fresh too, unless a data folder is set.
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_DATA_PATH")))
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", System.IO.Directory.CreateTempSubdirectory("game-").FullName);
        return url;
    }

    /// <summary>
    /// Builds the main scene; the context starts as MainContextView wakes. Returns its root.
    /// </summary>
    public static GameObject Boot()
    {
        var root = new GameObject("Main");
        root.SetActive(false);
        var contextView = root.AddComponent<MainContextView>();
        contextView.Mixer = new AudioMixer {name = "MainMixer", GroupPaths = new[] {"Master", "Master/Music", "Master/SoundEffects"}};

        var canvas = new GameObject("ScreenManager");
        canvas.transform.SetParent(root.transform, false);
        var layers = new Transform[2];
        for (var i = 0; i < layers.Length; i++)
        {
            layers[i] = new GameObject("Layer" + i).transform;
            layers[i].SetParent(canvas.transform, false);
        }
        var indicator = new GameObject("LoadingIndicator");
        indicator.transform.SetParent(canvas.transform, false);
        indicator.SetActive(false);
        var screenManager = canvas.AddComponent<ScreenManager>();
        screenManager.Layers = layers;
        screenManager.LoadingIndicator = indicator;

        var overlay = new GameObject("ServerLoading");
        overlay.transform.SetParent(canvas.transform, false);
        var serverLoading = overlay.AddComponent<ServerLoadingView>();
        serverLoading.Loading = new GameObject("Loading");
        serverLoading.Loading.transform.SetParent(overlay.transform, false);
        serverLoading.Anim = serverLoading.Loading.AddComponent<DOTweenAnimation>();
        serverLoading.Blocker = new GameObject("Blocker");
        serverLoading.Blocker.transform.SetParent(overlay.transform, false);
        serverLoading.Loading.SetActive(false);
        serverLoading.Blocker.SetActive(false);

        // The UI's event system (the input managers ask it whether the finger is over UI).
        new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>().transform.SetParent(root.transform, false);

        // The top bar stays over the lobby and the levels.
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("TopBar"), canvas.transform, false);

        root.SetActive(true);
        return root;
    }
}
