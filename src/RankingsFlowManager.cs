/*
 * Drives the rankings screen for CurrentSong: it fills the song panel, wires the return, play and
 * difficulty buttons, and binds the friends checkbox to the stored preference. Picking a
 * difficulty writes CurrentSong.difficulty and highlights its button. Play stores that choice as
 * the last played difficulty before loading gameplay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Utils;

public class RankingsFlowManager : MonoBehaviour
{
    public RectTransform songTransform;
    public RectTransform scoreTransformPrototype;
    public Checkbox friendsCheckbox;
    public Button returnButton;
    public Button playButton;
    public List<Button> difficultyButtons;

    bool onlyFriendsRanking
    {
        get { return Singleton<PlayerSetting>.get.wantsToSeeFriendsInRankings; }
        set { Singleton<PlayerSetting>.get.wantsToSeeFriendsInRankings = value; }
    }

    void Start()
    {
        scoreTransformPrototype.gameObject.SetActive(false);
        FillSongInfo();

        returnButton.onClick.AddListener(OnReturnButtonClicked);
        playButton.onClick.AddListener(OnPlayButtonClicked);

        for (int i = 0; i < difficultyButtons.Count; i++)
        {
            // Copies the loop variable so each listener captures its own index rather than the
            // shared counter.
            int index = i;
            difficultyButtons[i].onClick.AddListener(() => OnDifficultyButtonClicked(index));
        }

        // Set before subscribing, so restoring the stored value does not write it back through
        // onTurn.
        friendsCheckbox.turned = onlyFriendsRanking;
        friendsCheckbox.onTurn += value => onlyFriendsRanking = value;

        // Restores the last played difficulty as the initial selection; its value is used as an
        // index into difficultyButtons.
        OnDifficultyButtonClicked(Singleton<PlayerSetting>.get.lastPlayedDifficulty);
    }

    void FillSongInfo()
    {
        SongFiller.FillUnlocked(songTransform, CurrentSong.info);
    }

    void AskForScores()
    {
    }

    void AskForPlayerScore()
    {
    }

    void OnReturnButtonClicked()
    {
        SceneLoader.Load(SceneLoader.Scene.SONGS_LIST);
    }

    void OnPlayButtonClicked()
    {
        Singleton<PlayerSetting>.get.lastPlayedDifficulty = CurrentSong.difficulty;
        SceneLoader.Load(SceneLoader.Scene.GAMEPLAY);
    }

    void OnDifficultyButtonClicked(int difficulty)
    {
        CurrentSong.difficulty = difficulty;

        for (int i = 0; i < difficultyButtons.Count; i++)
        {
            if (i == difficulty)
                difficultyButtons[i].image.color = new Color(1,1,1,0.75f);
            else
                difficultyButtons[i].image.color = new Color(1,1,1,0.3f);
        }

        // For example, difficulty 2 gives PLAY HARD ->.
        playButton.GetComponentInChildren<Text>().text = "PLAY " + ((Difficulty)difficulty).ToString().ToUpper() + " ->";
    }
}
