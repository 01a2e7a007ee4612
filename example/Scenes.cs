/*
 * Builds the three example scenes and drives them frame by frame, printing what changes as text.
 * Register maps each scene name to a builder, which Host calls at the end of the frame in which
 * Application.LoadLevel named that scene. Run calls Host.Frame once per loop turn and feeds in
 * queued key presses and button clicks. After each frame it compares a name-keyed snapshot of
 * texts, canvases and buttons with the last one, so only changes are printed. Builders create
 * every object inactive through Make, set its fields, and activate it last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MidiLoader;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part, which the engine does in Unity: builds the scenes from the components of src/
/// with the inspector values they need, drives the frames and prints what a player would see.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Builders run from Host's end-of-frame scene load; a name with no builder gives an empty
    /// scene, since Host still destroys the old root objects and sets the level name.
    /// </summary>
    public static void Register()
    {
        Host.sceneBuilders["gameplay"] = BuildGameplay;
        Host.sceneBuilders["rankings"] = BuildRankings;
        Host.sceneBuilders["tracks"] = BuildTracks;
    }

    /// <summary>
    /// Runs frames until the success scene loads or the time is up: a key press at each of the
    /// given times (seconds from the start), and one button click a frame, by the button's name.
    /// </summary>
    public static void Run(IEnumerable<float> pressTimes, IEnumerable<string> clicks, float seconds, Action<string> print)
    {
        // Sorted so that only the head of the queue needs checking each frame; a time listed twice
        // fires in two consecutive frames.
        var presses = new Queue<float>(pressTimes.OrderBy(time => time));
        var toClick = new Queue<string>(clicks);
        var seen = new Dictionary<string, string>();
        // The last printed GUI labels, joined; it starts empty, so the first non-empty set is
        // printed.
        string labels = "";

        // Ends at the time limit or once the success scene has loaded; a run that times out prints
        // no summary.
        while (Time.time < seconds && Application.loadedLevelName != "success")
        {
            // A button is clicked in the frame after it appears, once its scripts have started.
            Button button = toClick.Count > 0 ? UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == toClick.Peek()) : null;
            // Host.Frame adds fixedStep before any script runs, so this tests the time the coming
            // frame will have: at 60 frames a second, a press at 1.00 with Time.time at 0.99 fires
            // in the frame that runs at about 1.007.
            bool press = presses.Count > 0 && presses.Peek() <= Time.time + Host.fixedStep;
            if (press)
                presses.Dequeue();
            // Only Space is ever pressed; an empty array means no key is down this frame.
            Host.Frame(press ? new[] { KeyCode.Space } : new KeyCode[0]);
            string now = Time.time.ToString("0.00") + " ";
            if (press)
                print(now + "key pressed");

            foreach (KeyValuePair<string, string> view in Look())
            {
                string before;
                // Printed only when new or changed, so a screen that stays the same prints nothing
                // frame after frame.
                if (!seen.TryGetValue(view.Key, out before) || before != view.Value)
                    print(now + view.Key + ": " + view.Value);
                seen[view.Key] = view.Value;
            }
            foreach (Animator animator in UnityEngine.Object.FindObjectsOfType<Animator>())
            {
                foreach (string trigger in animator.triggers)
                    print(now + animator.name + " animation: " + trigger);
                // Cleared so that each trigger is printed once, in the frame it was found.
                animator.triggers.Clear();
            }
            // Checked at most once a second, in the frame whose time falls within one step after a
            // whole second, e.g. 2.005 % 1 = 0.005 < 0.0167; labels that change and change back
            // between checks are never printed.
            if (Time.time % 1f < Host.fixedStep && string.Join(" | ", GUI.labels) != labels)
            {
                labels = string.Join(" | ", GUI.labels);
                print(now + "labels: " + labels);
            }

            // The click comes after the frame's output is printed; Dequeue both moves the queue on
            // and names the button clicked.
            if (button != null)
            {
                print(now + "click " + toClick.Dequeue());
                button.onClick.Invoke();
            }
        }

        if (Application.loadedLevelName == "success")
            print(Time.time.ToString("0.00") + " summary: " + Score.points + " points, best combo x" + Score.bestCombo + ", "
                + Score.percentage.ToString("0") + "% of rings hit, accuracy " + Score.GetAverageAccuracy().ToString("0") + "%");
    }

    /// <summary>
    /// Keys are object names, so objects sharing a name collapse to whichever is found last, and a
    /// Text named scene would overwrite the scene entry.
    /// </summary>
    static Dictionary<string, string> Look()
    {
        var view = new Dictionary<string, string>();
        view["scene"] = Application.loadedLevelName;
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            view[text.name] = text.text.Replace("\n", " ");
        foreach (Canvas canvas in UnityEngine.Object.FindObjectsOfType<Canvas>())
            view[canvas.name] = canvas.enabled ? "shown" : "hidden";
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            // Checkbox is tested first because it is a Button too; a plain button with no image
            // stays out of the view.
            if (button is Checkbox)
                view[button.name] = (button as Checkbox).turned ? "checked" : "unchecked";
            else if (button.image != null)
                view[button.name] = button.image.color.a > 0.5f ? "highlighted" : "dimmed";
        }
        return view;
    }

    /// <summary>
    /// Made inactive, so that its scripts wake only once the builder has set their inspector
    /// values; a RectTransform serves UI and scene objects alike.
    /// </summary>
    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var gameObject = new GameObject(name, typeof(RectTransform));
        gameObject.SetActive(false);
        // A null parent makes a root object, which the next scene load destroys unless it is kept.
        gameObject.transform.parent = parent;
        foreach (Type component in components)
            gameObject.AddComponent(component);
        return gameObject;
    }

    /// <summary>
    /// Gives a tap feature a difficulty factor of 1 and two thresholds: minCombo 2 with factor 0.5,
    /// and minCombo 4 with factor 1.
    /// </summary>
    static T Setup<T>(GameObject gameObject) where T : TresholdedTapFeatureBehaviour
    {
        T feature = gameObject.GetComponent<T>();
        feature.difficultyFactor = 1f;
        feature.tresholds.Add(new TresholdedTapFeatureBehaviour.FeatureTreshold { minCombo = 2, factor = 0.5f });
        feature.tresholds.Add(new TresholdedTapFeatureBehaviour.FeatureTreshold { minCombo = 4, factor = 1f });
        return feature;
    }

    static void BuildGameplay()
    {
        // Made first, so that the drum sees a press before the gameplay starts or the tutorial
        // unpauses on it.
        GameObject drum = Make("Drum", null, typeof(DrumController));
        GameObject tutorial = Make("Tutorial", null, typeof(OneTimeTutorialBeatFeatureBehaviour));
        GameObject gameplay = Make("Gameplay", null, typeof(AudioSource), typeof(GameplayBehaviour));
        // Gameplay is activated before all the other objects, right after its song identifier is
        // set.
        gameplay.GetComponent<GameplayBehaviour>().localSongIdentifier = "demo";
        gameplay.SetActive(true);

        GameObject rig = Make("Camera Rig", null, typeof(CameraMovementTapFeatureBehaviour));
        GameObject camera = Make("Main Camera", rig.transform, typeof(Camera), typeof(ShakeControl),
            typeof(CameraShakesBehaviour), typeof(CameraBackgroundColorTapFeatureBehaviour));
        GameObject rings = Make("Rings", null, typeof(RingsSpawnerBeatFeatureBehaviour));
        GameObject particles = Make("Particles", null, typeof(ParticleSystem), typeof(Renderer), typeof(RingLikeParticlesTapFeatureBehaviour));
        GameObject comboText = Make("Combo", null, typeof(Text));
        GameObject effect = Make("Treshold Effect", null, typeof(TresholdEffectTapFeatureBehaviour));
        GameObject shadow = Make("Shadow", null, typeof(Animator), typeof(ShadowBumperTapFeature));
        GameObject drumText = Make("Drum Text", null, typeof(DrumText));

        Setup<CameraMovementTapFeatureBehaviour>(rig);
        Setup<CameraShakesBehaviour>(camera);
        Setup<CameraBackgroundColorTapFeatureBehaviour>(camera);
        Setup<WavingInfoTapFeatureBehaviour>(rings);
        Setup<RingLikeParticlesTapFeatureBehaviour>(particles);
        effect.GetComponent<TresholdEffectTapFeatureBehaviour>().comboText = comboText.GetComponent<Text>();
        effect.GetComponent<TresholdEffectTapFeatureBehaviour>().tresholdsToVisualize = new[] { 2, 4, 8 };

        // The drum wakes last: it looks for the rings spawner and every tap feature.
        foreach (GameObject gameObject in new[] { camera, rig, rings, particles, comboText, effect, shadow, drumText, tutorial, drum })
            gameObject.SetActive(true);
    }

    static void BuildRankings()
    {
        // As the songs list screen would: the first song of the last chosen category.
        CurrentSong.info = SongsListDataBehaviour.LoadInstance().GetSortedSongsForCategory(PlayerSetting.get.lastChoosenSongCategory)[0];

        GameObject rankings = Make("Rankings", null, typeof(RankingsFlowManager));
        var flow = rankings.GetComponent<RankingsFlowManager>();
        // The Song object carries no component; it only groups the Title, Status and Duration
        // texts, which are activated while it is still inactive.
        flow.songTransform = (RectTransform)Make("Song", rankings.transform).transform;
        foreach (string row in new[] { "Title", "Status", "Duration" })
            Make(row, flow.songTransform, typeof(Text)).SetActive(true);
        flow.scoreTransformPrototype = (RectTransform)Make("Score", rankings.transform, typeof(Image)).transform;
        flow.friendsCheckbox = Make("Friends", rankings.transform, typeof(Checkbox)).GetComponent<Checkbox>();
        Make("Checked", flow.friendsCheckbox.transform);
        flow.returnButton = Make("Return", rankings.transform, typeof(Button)).GetComponent<Button>();
        flow.playButton = Make("Play", rankings.transform, typeof(Button)).GetComponent<Button>();
        Make("Play Label", flow.playButton.transform, typeof(Text)).SetActive(true);
        // One button for each Difficulty value, named after it, in the enum's order.
        foreach (Difficulty difficulty in Enum.GetValues(typeof(Difficulty)))
            flow.difficultyButtons.Add(Make(difficulty.ToString(), rankings.transform, typeof(Image), typeof(Button)).GetComponent<Button>());

        // Children are activated before the root, so they are already active when rankings
        // activates; Checked under the checkbox is never activated.
        foreach (Transform child in new[] { flow.songTransform, flow.scoreTransformPrototype, flow.friendsCheckbox.transform, flow.returnButton.transform, flow.playButton.transform }.Concat(flow.difficultyButtons.Select(b => b.transform)))
            child.gameObject.SetActive(true);
        rankings.SetActive(true);
    }

    static void BuildTracks()
    {
        GameObject tracks = Make("Tracks", null, typeof(Renderer), typeof(CircleCutOffController));
        var controller = tracks.GetComponent<CircleCutOffController>();
        controller.songFilename = "demo";
        controller.songWaveFilename = "hackymp3/demo";
        // The demo MIDI file is parsed here only to count its fake tracks, those with at least one
        // note-on, giving one indicator per track; the path is relative to the working directory.
        int count = new Sequencer.Sequencer(new Loader("Assets/Resources/demo.mid")).fakeTracks.Length;
        // Indicators stay inactive and have no components; the controller only gets their
        // transforms.
        controller.indicators = Enumerable.Range(0, count).Select(i => Make("Indicator " + i, tracks.transform).transform).ToArray();
        tracks.SetActive(true);
    }
}
