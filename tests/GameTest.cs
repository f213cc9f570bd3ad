using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using AnyThinkAds.Api;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh persistent folder, a game server on the setting's address and no scene;
/// Launch builds the scene as the start does.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected GameServer.Server server;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        Fresh();
        AndroidDevice.IsApprove = 0;
        AndroidDevice.Calls.Clear();
        ATStandIn.NetworkFirmId = 15;
        ATStandIn.FailLoads = false;
        ATStandIn.Log.Clear();
        server = new GameServer.Server("http://127.0.0.1:18080/", folder);
        server.Start();
    }

    /// <summary>Drops the scene and every singleton, as a new run of the program would.</summary>
    protected static void Fresh()
    {
        Host.Reset();
        foreach (Type type in typeof(GameManager).Assembly.GetTypes().Concat(typeof(Host).Assembly.GetTypes()))
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.FieldType == type && !field.IsInitOnly && !field.IsLiteral) field.SetValue(null, null);
            }
        }
    }

    protected static GameManager Game { get { return GameManager.GetInstance(); } }
    protected static GameData.Data Data { get { return Game.GetGameData().data; } }
    protected static GameCtrl Ctrl { get { return GameCtrl.GetInstance(); } }

    /// <summary>Builds the scene and waits until the first round has started.</summary>
    protected void Launch()
    {
        SceneBuilder.Build();
        Until(() => Ctrl.mainUI.activeSelf && Game.HaveStar() == 100);
    }

    /// <summary>Runs frames of a tenth of a second until the condition holds (at most 10 s of real time).</summary>
    protected static void Until(Func<bool> condition)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(clock.Elapsed.TotalSeconds < 10, "timed out");
            Host.Step(0.1f);
            Thread.Sleep(2);
        }
    }

    /// <summary>Runs frames for the given game time.</summary>
    protected static void Wait(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.1f) Host.Step(0.1f);
    }

    protected static T Screen<T>() where T : Component
    {
        return (T)UnityEngine.Object.FindObjectsOfType(typeof(T), true)[0];
    }

    /// <summary>Clicks a button the way a player can: on a later frame, once it is shown and interactable.</summary>
    protected static void Click(UnityEngine.UI.Button button)
    {
        Host.Step(0.1f);
        Until(() => button.gameObject.activeInHierarchy && button.interactable);
        button.onClick.Invoke();
    }

    /// <summary>The texts of the toasts on screen.</summary>
    protected static string[] Toasts()
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(ToastUI)).Cast<ToastUI>().Select(t => t.textContent.text).ToArray();
    }

    protected string Token { get { return Game.GetGameData().token; } }

    public void Dispose()
    {
        Exception[] errors = Host.Errors.ToArray();
        server.Stop();
        Host.Reset();
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
        Assert.Empty(errors);
    }
}
