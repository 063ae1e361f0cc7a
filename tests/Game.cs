using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.EventSystems;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene through the host, as the program does, with a fresh save folder; runs typed commands.</summary>
public class Game
{
    public readonly List<string> log = new List<string>();
    public readonly StringWriter output = new StringWriter();
    public readonly Host host;
    public readonly string saveFolder;

    public Game(string scene, string saveFolder = null)
    {
        Engine.Reset();
        Advertisement.viewerResult = ShowResult.Finished;
        UnityPurchasing.SetTestPayment(false);
        EventSystem.current.pointerOverUI = false;
        UnityEngine.Random.InitState(1);
        this.saveFolder = saveFolder ?? Path.Combine(Path.GetTempPath(), "zombie-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(this.saveFolder);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", this.saveFolder);
        Engine.log = log.Add;
        host = new Host(output);
        host.Start(scene);
    }

    /// <summary>Runs each command as if typed; returns what the host printed for them.</summary>
    public string Run(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (string c in commands) host.Execute(c);
        return output.ToString();
    }

    public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
}
