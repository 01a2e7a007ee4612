using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: dotnet run --project example -- SCENE [press seconds | button name]...
/// SCENE is gameplay, rankings or tracks.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        var presses = new List<float>();
        var clicks = new List<string>();
        foreach (string arg in args.Skip(1))
        {
            float time;
            if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out time))
                presses.Add(time);
            else
                clicks.Add(arg);
        }

        Scenes.Register();
        Application.LoadLevel(args.Length > 0 ? args[0] : "gameplay");
        Scenes.Run(presses, clicks, 30f, Console.WriteLine);
        // Unity writes the player's preferences when the program quits.
        PlayerPrefs.Save();
    }
}
