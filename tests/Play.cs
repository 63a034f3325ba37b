using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads the game's scene in the example host and plays it with the host's commands, as a
/// player would; the log is what the game and the stand-ins printed.
/// </summary>
public abstract class Play
{
    readonly StringWriter log = new StringWriter();
    protected readonly Host host;

    protected Play()
    {
        Console.SetOut(log);
        // The store handles are static and outlive a scene; each test starts the game anew.
        foreach (string field in new[] { "m_StoreController", "m_StoreExtensionProvider" })
        {
            typeof(InAppPurchases).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        }
        host = new Host();
    }

    protected string Log => log.ToString();
    protected GameManager Manager => host.scene.manager;

    protected void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            host.Run(command);
        }
    }

    protected GameObject Find(string name)
    {
        return host.scene.Find(name);
    }

    protected int Count(string part)
    {
        return Log.Split(part).Length - 1;
    }

    /// <summary>Opens a mode from the main menu as its buttons do, and lets its Start run.</summary>
    protected void Enter(string mode)
    {
        switch (mode)
        {
            case "practice": Do("click mainMenu PracticeModeClicked"); break;
            case "twoPlayer": Do("click characterSelection MultiplayerSelected", "click characterSelection Play"); break;
            case "computer": Do("click characterSelection AISelected", "click characterSelection Play"); break;
            case "online": Do("click mainMenu OnlineModeClicked"); break;
        }
        Do("wait 0.1");
    }
}
