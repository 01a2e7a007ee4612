/*
 * Plays one song session. Awake resolves the song ID and difficulty and asks SongsDownloader for
 * the clip and sequence. Once the song is ready, the first key press hooks every
 * BeatFeatureBehaviour into the SequencePlayer, resets Score and starts a negative countdown. The
 * sequence advances through the countdown and then follows the audio time. Once the clip has
 * played past one second and stopped, the score is summarized and the success scene is loaded a
 * second later.
 */
using UnityEngine;
using MidiFakeSequencer;
using Utils;

public class GameplayBehaviour : Utils.MonoBehaviourSingleton<GameplayBehaviour>
{
    public DrumController drumBehaviour;
    public GameObject ringPrefab;
    public bool started { get; private set; }
    public bool paused { get; private set; }
    public string localSongIdentifier = "";
    public Difficulty localDifficulty = Difficulty.NORMAL;

    SequenceAsset sequenceAsset;
    AudioClip clip;
    AudioSource audioSource;
    SequencePlayer sequencePlayer;
    TrackListener drumListener;
    float countdown;
    bool clipPlayed;
    bool hackyEnded;

    public float durationPercentage
    {
        get
        {
            // Returns 0 before start; otherwise it returns the fraction of the clip played, so 30
            // s into a 120 s clip gives 0.25.
            if (!started)
                return 0f;

            return audioSource.time / audioSource.clip.length;
        }
    }

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        LocalAwake();
    }

    void LocalAwake()
    {
        // With no song chosen in CurrentSong, the inspector's localDifficulty and
        // localSongIdentifier are used instead.
        if (CurrentSong.info == null)
            CurrentSong.difficulty = (int)localDifficulty;

        InUnityThread.Init();

        Singleton<SongsDownloader>.get.localMode = true;

        if (CurrentSong.info != null)
            localSongIdentifier = CurrentSong.info.identifier;

        DownloadSongWithID(localSongIdentifier);
    }

    public float songDownloadProgress {get;private set;}
    public bool songReady {get;private set;}

    void DownloadSongWithID(string songId)
    {
        Log.Info("Starting downloading song with ID " + songId);

        Singleton<SongsDownloader>.get.GetOrDownloadSong
        (
            songId,

            progress => {
                songDownloadProgress = progress;
            },

            song =>
            {
                songReady = true;
                audioSource.clip = song.clip;
                sequencePlayer = new SequencePlayer(song.asset);
           }
        );
    }

    void Update()
    {
        if (!started)
        {
            if (songReady && Input.anyKeyDown)
            {
                Play();
                started = true;
            }

            return;
        }

        if (paused)
            return;

        // While countdown is negative, it rises by frame time and the sequence is driven with
        // negative times before any audio plays. The clip starts on the first frame the countdown
        // reaches 0, which is about 2 seconds after a -2 lead-in.
        if (countdown < 0)
        {
            countdown += Time.deltaTime;
            sequencePlayer.Update(countdown);
            if (!paused && countdown >= 0)
            {
                audioSource.Play();
            }
            return;
        }

        if (!audioSource.isPlaying && !clipPlayed && !hackyEnded)
            audioSource.Play();

        sequencePlayer.Update(audioSource.time);
        
        // clipPlayed marks that playback has passed one second, so a stopped source after that
        // counts as the song's end rather than a clip that has not started yet.
        if (audioSource.time > 1f)
            clipPlayed = true;

        // hackyEnded makes this branch run once and blocks the restart above; the summary runs one
        // second later through Invoke by method name.
        if (!paused && !hackyEnded && clipPlayed && !audioSource.isPlaying)
        {
            clipPlayed = false;
            hackyEnded = true;
            Invoke("SummarizeAndReturnToMainMenu", 1f);
        }
    }

    void Play()
    {
        BeatFeatureBehaviour[] beatBehaviours = FindObjectsOfType<BeatFeatureBehaviour>();

        foreach (BeatFeatureBehaviour beatBehaviour in beatBehaviours)
             sequencePlayer.AddListener(beatBehaviour.ConstructListener());

        Score.Clear();
        FindObjectOfType<DrumText>().Play();
        sequencePlayer.Start();

        if (CurrentSong.info != null)
            countdown = -CurrentSong.info.ringAnimationDuration;
        else
            countdown = -2f;
    }

    public void VolumeUp()
    {
        audioSource.volume = 1f;
    }

        public void VolumeDown()
    {
        audioSource.volume = 0.5f;
    }

    public void Pause()
    {
        audioSource.Pause();
        paused = true;
    }

    public void UnPause()
    {
        audioSource.UnPause();
        paused = false;
    }

    public void SummarizeAndReturnToMainMenu()
    {
        // The percentage denominator is the number of note-on events in the beat feature's track.
        Score.CalculatePercentage((uint)sequencePlayer.FindTrack(BeatFeatureBehaviour.TRACK_NAME).noteOns.Length);
        SceneLoader.Load(SceneLoader.Scene.SUCCESS);
    }
}
