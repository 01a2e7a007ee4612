/*
 * A Text label that shows the song's download percentage, then a start prompt once the song is
 * ready, and after Play shows points and combo. Before Play it polls GameplayBehaviour each frame;
 * after Play it redraws only when Score raises onPointsChanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrumText : Text
{
    bool started;

    protected override void Awake()
    {
        base.Awake();

        Score.onPointsChanged += OnPointsChanged; 
        UpdateDownloadProgress(0f);
    }

    protected override void OnDestroy()
    {
        Score.onPointsChanged -= OnPointsChanged;
    }

    public void Play()
    {
        started = true;
        resizeTextForBestFit = true;
        UpdateCombo();
    }

    void OnPointsChanged()
    {
        if (started)
            UpdateCombo();
    }

    void Update()
    {
        if (!started)
        {
            if (!GameplayBehaviour.Get.songReady)
                UpdateDownloadProgress(GameplayBehaviour.Get.songDownloadProgress);
            else
                text = "Press anything to start!";
        }
    }

    void UpdateDownloadProgress(float progress)
    {
        // A progress of 0.421 becomes 42.1 and is rounded up, so it shows as 43%.
        text =  "Download:\n" + Mathf.CeilToInt(progress * 100f) + "%";
    }

    void UpdateCombo()
    {
        text = Score.points + "\nx" + Mathf.Max(1f, Score.combo);
    }
}
