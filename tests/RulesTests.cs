/*
 * Tests of game rules as seen through static game state: score and combo counting, queued
 * main-thread actions across a scene change, camera shakes, log output and HSV colour conversion
 * with cycling hues. Each test drives time through the frame helpers from EngineTest and checks
 * the results.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Utils;
using Xunit;

public class RulesTests : EngineTest
{
    [Fact]
    public void ScoreAddsComboPointsHalvesOnMissAndSumsUp()
    {
        int changes = 0;
        // The event is static, so the handler is removed before the asserts to keep it from
        // counting calls in later tests.
        Score.OnPointsChanged count = () => changes++;
        Score.onPointsChanged += count;

        Score.Clear();
        foreach (float accuracy in new[] { 0.9f, 0.7f, 0.8f })
            Score.CorrectHitEffect(accuracy);
        // After three hits at accuracies 0.9, 0.7 and 0.8, the test expects 6 points and a combo
        // of 4.
        Assert.Equal(6u, Score.points);
        Assert.Equal(4u, Score.combo);
        var combos = new List<uint>();
        for (int i = 0; i < 3; i++)
        {
            Score.IncorrectHitEffect();
            combos.Add(Score.combo);
        }
        Score.CalculatePercentage(6);
        Score.onPointsChanged -= count;

        // From combo 4, each miss halves it to 2 and then 1, and it stays at 1 on the third miss.
        Assert.Equal(new uint[] { 2, 1, 1 }, combos);
        Assert.Equal(4u, Score.bestCombo);
        Assert.Equal(50f, Score.percentage);
        // The mean of 0.9, 0.7 and 0.8 is 0.8, reported as a percentage.
        Assert.Equal(80f, Score.GetAverageAccuracy(), 3);
        // Seven point-change notifications are expected between subscribing and unsubscribing.
        Assert.Equal(7, changes);
    }

    [Fact]
    public void QueuedActionsRunOnTheNextFrameAndASceneChangeDropsSceneDependentOnes()
    {
        InUnityThread.Init();
        var ran = new List<string>();
        var thread = new Thread(() => InUnityThread.Do(() => ran.Add("from another thread")));
        thread.Start();
        thread.Join();
        // An action queued from another thread does not run until the next frame.
        Assert.Empty(ran);
        Host.Frame();
        Assert.Equal(new[] { "from another thread" }, ran);

        InUnityThread.Do(() => ran.Add("scene dependent"));
        // Passing false keeps this action queued through the scene load, while the default action
        // is dropped.
        InUnityThread.Do(() => ran.Add("kept"), false);
        SceneLoader.Load(SceneLoader.Scene.SONGS_LIST);
        // Two frames let the scene load complete and the remaining queue run.
        Frames(2);
        Assert.Equal(new[] { "from another thread", "kept" }, ran);
        Assert.Equal("songsList", Application.loadedLevelName);
    }

    [Fact]
    public void ShakesAddUpEndAndReplaceTheirTypeOrAll()
    {
        Transform camera = new GameObject("Camera").AddComponent<ShakeControl>().transform;

        ShakeControl.Shake(new DirectionShake(new Vector2(1f, 0f), 0.1f, 0.1f));
        ShakeControl.Shake(new DirectionShake(new Vector2(0f, 2f), 0.1f, 0.1f));
        Frames(6);
        // The two direction shakes add up, giving an offset of (1, 2) at the peak.
        Assert.Equal(1f, camera.localPosition.x, 1);
        Assert.Equal(2f, camera.localPosition.y, 1);
        Frames(8);
        Assert.Equal(0f, camera.localPosition.y, 1);

        ShakeControl.Shake(new RotationShake(10f, 1f, false));
        ShakeControl.Shake(new DirectionShake(new Vector2(1f, 0f), 0.1f, 0.1f));
        // Passing true replaces the other direction shakes, so x stays 0 while the rotation shake
        // keeps running.
        ShakeControl.Shake(new DirectionShake(new Vector2(0f, 3f), 0.1f, 0.1f), true);
        Frames(6);
        Assert.Equal(0f, camera.localPosition.x, 3);
        Assert.Equal(3f, camera.localPosition.y, 1);
        Assert.NotEqual(0f, camera.localRotation.eulerAngles.z);

        // The third argument replaces every active shake, which also resets the rotation to 0.
        ShakeControl.Shake(new DirectionShake(new Vector2(2f, 0f), 0.1f, 0.1f), false, true);
        Frames(6);
        Assert.Equal(2f, camera.localPosition.x, 1);
        Assert.Equal(0f, camera.localPosition.y, 3);
        Assert.Equal(0f, camera.localRotation.eulerAngles.z);
    }

    [Fact]
    public void LogLevelsAndTimingsReachTheConsole()
    {
        Log.Info("info");
        Log.Warning("warning");
        Log.Error("error");
        Log.Exception(new Exception("exception"));
        TimeSpanLogger.Begin();
        TimeSpanLogger.EndAndLog("Loaded");

        string output = console.ToString();
        Assert.Contains("[Log] info", output);
        Assert.Contains("[Warning] warning", output);
        Assert.Contains("[Error] error", output);
        Assert.Contains("[Exception] System.Exception: exception", output);
        // Begin and end run back to back, so the time is expected to be 0 seconds; the pattern
        // matches the logged wording exactly as written.
        Assert.Matches(@"\[Log\] Loaded in 0 seconds and \d+ miliseconds\.", output);
    }

    [Fact]
    public void HsvRoundTripsInEverySectorAndHuesCycle()
    {
        Color[] colors =
        {
            new Color(1f, 0.4f, 0.2f), new Color(0.8f, 1f, 0.2f), new Color(0.2f, 1f, 0.6f),
            new Color(0.2f, 0.6f, 1f), new Color(0.6f, 0.2f, 1f), new Color(1f, 0.2f, 0.6f)
        };
        for (int sector = 0; sector < colors.Length; sector++)
        {
            HSVColor hsv = HSVColor.FromColor(colors[sector]);
            Color back = hsv.ToColor();
            Assert.Equal(sector, (int)(hsv.hue * 6f));
            // Each colour has a maximum of 1 and a minimum of 0.2, so its saturation is (1 - 0.2)
            // / 1 = 0.8.
            Assert.Equal(0.8f, hsv.saturation, 4);
            Assert.Equal(new[] { colors[sector].r, colors[sector].g, colors[sector].b }, new[] { back.r, back.g, back.b }, new FloatComparer());
        }

        Frames(150);
        Assert.Equal(0.25f, GlobalHue.currentBackgroundHue, 2);
        // At this point the ring hue sits half a cycle from the background hue.
        Assert.Equal(0.75f, GlobalHue.currentRingHue, 2);
        Frames(600);
        // After 600 more frames, the hue wraps back to the value it had before.
        Assert.Equal(0.25f, GlobalHue.currentBackgroundHue, 2);
    }

    class FloatComparer : IEqualityComparer<float>
    {
        public bool Equals(float a, float b) { return Math.Abs(a - b) < 1e-4f; }
        /// <summary>
        /// A constant hash sends every value to Equals, so values within the tolerance are never
        /// separated by their hash.
        /// </summary>
        public int GetHashCode(float value) { return 0; }
    }
}
