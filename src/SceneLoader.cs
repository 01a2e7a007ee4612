/*
 * Maps each Scene value to its Unity scene name and loads it, first clearing the InUnityThread
 * tasks tied to the current scene. A value missing from the table only logs an error.
 */
using UnityEngine;
using System.Collections.Generic;
using Utils;

public static class SceneLoader
{
    public enum Scene
    {
        START,
        SONGS_LIST,
        RANKINGS,
        GAMEPLAY,
        SUCCESS
    }

    static Dictionary<Scene, string> sceneNames = new Dictionary<Scene, string>()
    {
        {Scene.START, "startGame"},
        {Scene.SONGS_LIST, "songsList"},
        {Scene.RANKINGS, "rankings"},
        {Scene.GAMEPLAY, "gameplay"},
        {Scene.SUCCESS, "success"},
    };

    /// <summary>
    /// Returns the dictionary's live value collection, not a copy.
    /// </summary>
    public static IEnumerable<string> GetSceneNames()
    {
        return sceneNames.Values;
    }

    public static void Load(Scene scene)
    {
        string sceneName;

        if (sceneNames.TryGetValue(scene, out sceneName))
        {
            InUnityThread.Init();
            InUnityThread.StopAndClearSceneDependentTasks();
            Application.LoadLevel(sceneName);
        }
        else
            Log.Error("No scene name defined for scene " + scene.ToString());
    }
}
