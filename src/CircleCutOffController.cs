/*
 * Plays a song's audio and, from a MIDI file parsed by the sequencer, tracks for each track which
 * note-ons the playback time has passed. Start builds the sequencer and the per-track counters and
 * starts the main AudioSource. FixedUpdate compares each track's next note-on realtime with
 * mainSource.time and records the game time of each beat. The fade from that time then drives both
 * the indicator scales and the OnGUI labels. indicators must hold at least one entry per track.
 */
using UnityEngine;
using MidiLoader;
using MidiFakeSequencer;

public class CircleCutOffController : MonoBehaviour {
    public float beatRollOffDuration = 1;

    private Material material;

    private AudioSource mainSource;
    private AudioSource[] sources;

    public Transform[] indicators;
    
    Sequencer.Sequencer sequencer;

    public string songFilename;
    public string songWaveFilename;

    /// <summary>
    /// Per track, the index of the next note-on not yet reached; the labels also show it as the
    /// count of notes passed.
    /// </summary>
    uint[] currentNoteOnIndexPerTrack;
    /// <summary>
    /// Per track, the Time.time of the most recent beat; because it starts at 0, every indicator
    /// begins large and fades at scene start.
    /// </summary>
    float[] lastBeatsInTime;

    void Awake() {
        material = GetComponent<Renderer>().material;
        material.color = new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value);
    }

    void Start() {
        // The MIDI path is built from songFilename under Assets/Resources and read through the
        // Loader rather than through Resources.Load.
        sequencer = new Sequencer.Sequencer(new Loader("Assets/Resources/" + songFilename + ".mid"));
        currentNoteOnIndexPerTrack = new uint[sequencer.fakeTracks.Length];
        lastBeatsInTime = new float[sequencer.fakeTracks.Length];

        for(int i = 0; i < sequencer.fakeTracks.Length; i++) {
            currentNoteOnIndexPerTrack[i] = 0;
            lastBeatsInTime[i] = 0;
        }
        
        mainSource = gameObject.AddComponent<AudioSource>();
        mainSource.spatialBlend = 0;
        // The main clip is loaded by name from Resources; its playback time is the clock that
        // note-ons are compared against.
        mainSource.clip = Resources.Load<AudioClip>(songWaveFilename);
        mainSource.Play();

        sources = new AudioSource[sequencer.fakeTracks.Length];
        for(int i = 0; i < sequencer.fakeTracks.Length; i++) {
            sources[i] = new GameObject("Track " + sequencer.fakeTracks[i].name).AddComponent<AudioSource>();
            sources[i].playOnAwake = false;
            sources[i].spatialBlend = 0;
            sources[i].clip = Resources.Load<AudioClip>("Clip" + i);
        }


    }

    void FixedUpdate() {
        for(int i = 0; i < sequencer.fakeTracks.Length; i++) {
            // Advances at most one note per track each fixed step; the index is checked first, so
            // it may pass the last note-on but is never read out of range.
            if(currentNoteOnIndexPerTrack[i] < sequencer.fakeTracks[i].noteOns.Length &&
               sequencer.fakeTracks[i].noteOns[currentNoteOnIndexPerTrack[i]].realtime < mainSource.time) {
                // Stores the game time of the beat, which the fade below subtracts from Time.time.
                lastBeatsInTime[i] = Time.time;
                currentNoteOnIndexPerTrack[i]++;
            }
        }
        
        for(int i = 0; i < sequencer.fakeTracks.Length; i++) {
            float secondsAgo = Time.time - lastBeatsInTime[i];
            // Fades from 1 at the beat to 0 after beatRollOffDuration seconds. Example: duration 1
            // and 0.25 s since the beat give 0.75.
            float factor = Mathf.Clamp(1 - (secondsAgo / beatRollOffDuration), 0, 1);

            // Scale is 0.5 + factor (5 * 0.2 = 1), so it ranges from 0.5 to 1.5; factor 0.75 gives
            // 1.25.
            indicators[i].localScale = Vector3.one * 0.5f + (Vector3.one * 5) * factor * 0.2f;
        }
    }

    void OnGUI() {
        GUIStyle labelStyle = new GUIStyle();
        labelStyle.normal.textColor = Color.white;
        GUI.Label(new Rect(10, 10, 200, 100), mainSource.time.ToString(), labelStyle);

        // Screen height is split into track count + 2 rows, and the tracks fill the first rows
        // from the top.
        int rowHeight = Screen.height / (sequencer.fakeTracks.Length + 2);
        GUIStyle guiStyle = new GUIStyle(GUI.skin.label);
        guiStyle.alignment = TextAnchor.MiddleCenter;

        for(int i = 0; i < sequencer.fakeTracks.Length; i++) {
            Rect position = new Rect(0, i * rowHeight, Screen.width, rowHeight);

            float secondsAgo = Time.time - lastBeatsInTime[i];
            float factor = 1 - (secondsAgo / beatRollOffDuration);
            // Font grows from half the row height by up to a fifth of it; Mathf.Lerp clamps the
            // factor, so once the fade ends the size stays at rowHeight / 2.
            int fontSize = (rowHeight / 2) + Mathf.RoundToInt(Mathf.Lerp(0, rowHeight / 5, factor));
            guiStyle.fontSize = fontSize;
            guiStyle.normal.textColor = new Color(0.5f + factor / 2, 0.5f, 0.5f, 1.0f);
            GUI.Label(position, sequencer.fakeTracks[i].name + " (" + currentNoteOnIndexPerTrack[i] + ")", guiStyle);
        }
    }
}
