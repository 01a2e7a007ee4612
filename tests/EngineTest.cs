using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh run: the engine stand-in emptied, the game's static state cleared, the
/// shipped data in Assets/ and the preferences and any data of its own in a folder of the test's.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected static readonly string root = FindRoot();
    protected readonly string folder = Directory.CreateTempSubdirectory("drum-tests").FullName;
    protected readonly StringWriter console = new StringWriter();
    private readonly TextWriter standardOutput = Console.Out;

    protected EngineTest()
    {
        Host.Reset();
        Directory.SetCurrentDirectory(root);
        Application.dataPath = Path.Combine(root, "Assets");
        PlayerPrefs.filePath = Path.Combine(folder, "prefs.json");
        CurrentSong.info = null;
        CurrentSong.difficulty = 0;
        Scenes.Register();
        Console.SetOut(console);
    }

    public virtual void Dispose()
    {
        Host.Reset();
        Console.SetOut(standardOutput);
        Directory.Delete(folder, true);
    }

    static string FindRoot()
    {
        string directory = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(directory, "Assets")))
            directory = Path.GetDirectoryName(directory);
        return directory;
    }

    /// <summary>
    /// Loads the scene and runs the start's frame loop until the given second.
    /// </summary>
    protected static List<string> Play(string scene, float seconds, float[] presses, params string[] clicks)
    {
        var lines = new List<string>();
        Application.LoadLevel(scene);
        Scenes.Run(presses, clicks, seconds, lines.Add);
        return lines;
    }

    protected void Write(string path, string text)
    {
        path = Path.Combine(folder, path);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
    }

    protected void CopyShipped(string from, string to)
    {
        to = Path.Combine(folder, to);
        Directory.CreateDirectory(Path.GetDirectoryName(to));
        File.Copy(Path.Combine(root, "Assets/Resources", from), to);
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Host.Frame();
    }

    /// <summary>
    /// Frames until the condition holds, for work done in the background; a few seconds at most.
    /// </summary>
    protected static void FramesUntil(Func<bool> condition)
    {
        for (int i = 0; i < 500 && !condition(); i++)
        {
            Host.Frame();
            System.Threading.Thread.Sleep(10);
        }
    }
}
