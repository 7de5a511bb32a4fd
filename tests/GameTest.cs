using System;
using System.IO;
using Firebase.Database;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the host does, with the host's scenes and commands. Each test has its own
/// PlayerPrefs and database files, a fresh network and sign-in, and its own captured output.
/// </summary>
public abstract class GameTest : IDisposable
{
    static readonly TextWriter console = Console.Out;
    static bool registered;
    readonly string folder = Path.Combine(Path.GetTempPath(), "river-kraken-tests", Guid.NewGuid().ToString("N"));
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        PlayerPrefs.FilePath = Path.Combine(folder, "PlayerPrefs.json");
        FirebaseDatabase.FilePath = Path.Combine(folder, "database.json");
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Application.platform = RuntimePlatform.Android;
        Social.localUser.userName = string.Empty;
        Input.acceleration = Vector3.zero;
        StoreStandIn.paid = false;
        Engine.rethrow = true;
        Console.SetOut(TextWriter.Synchronized(output));
        if (!registered)
        {
            Scenes.Register();
            registered = true;
        }
    }

    /// <summary>
    /// Loads the game scene and waits until the menu is reached.
    /// </summary>
    protected void Launch()
    {
        SceneManager.LoadScene(1);
        Run("wait 2");
    }

    protected static void Run(params string[] _commands)
    {
        foreach (string command in _commands)
        {
            Host.Execute(command);
        }
    }

    protected static GameController Game
    {
        get { return GameController.Self; }
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        if (Directory.Exists(folder))
        {
            Directory.Delete(folder, true);
        }
    }
}
