/*
 * Colors a ranking row's Image translucent red for the player's own score, or faint white for
 * another user's.
 */
using UnityEngine;
using UnityEngine.UI;

public static class RankingEntryFiller
{
    public static void Fill(Transform scoreTransform)
    {
    }

    static void SetScoreTransformAsPlayer(Transform scoreTransform)
    {
        scoreTransform.GetComponent<Image>().color = new Color(0.8f, 0.2f, 0.2f, 0.5f);
    }

    static void SetScoreTransformAsOtherUser(Transform scoreTransform)
    {
        scoreTransform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.22f);
    }
}
