/*
 * Gates a feature on settings: active is recomputed on every read and holds only while the song
 * difficulty and the current combo reach minDifficulty and minCombo.
 */
using UnityEngine;

public abstract class FeatureBehaviour : MonoBehaviour {
    public int minDifficulty;
    public int minCombo;

    public bool active {
        get { return IsAboveDifficulty() && IsAboveCombo(); }
    }

    private bool IsAboveDifficulty() {
        return CurrentSong.difficulty >= minDifficulty;
    }

    private bool IsAboveCombo() {
        return Score.combo >= minCombo;
    }
}
