/*
 * Static scoring state for one session, changed by hit events and reset by Clear. Every change
 * except CalculatePercentage raises onPointsChanged for listeners such as the combo display.
 */
using UnityEngine;

static public class Score
{
    public static uint points {get;private set;}
    public static uint combo {get;private set;}
    public static uint bestCombo {get;private set;}
    public static float percentage {get;private set;}
    public static uint maxRingsCount {get;private set;}

    static uint correctRings;
    static float accuraciesSum;

    public delegate void OnPointsChanged();
    public static event OnPointsChanged onPointsChanged;

    static public void Initialize(uint maxPoints)
    {
        Clear();
    }

    static public void Clear()
    {
        percentage = 0f;
        points = 0;
        combo = 1;
        bestCombo = combo;
        correctRings = 0;
        accuraciesSum = 0f;

        if (onPointsChanged != null)
            onPointsChanged();
    }

    static public void CorrectHitEffect(float accuracy)
    {
        correctRings++;
        accuraciesSum += accuracy;

        // Each correct hit scores the current combo before it grows, so from a fresh Clear three
        // hits give 1, 2 and 3 points, 6 in total.
        points += combo;
        combo++;
        bestCombo = bestCombo > combo ? bestCombo : combo;

        if (onPointsChanged != null)
            onPointsChanged();
    }

    static public void IncorrectHitEffect()
    {
        // A miss halves the combo, rounding down, but never below 1: 7 becomes 3 and 1 stays 1.
        combo = (uint)Mathf.Max(1, Mathf.FloorToInt(combo / 2));

        if (onPointsChanged != null)
            onPointsChanged();
    }

    static public void CalculatePercentage(uint maxRings)
    {
        maxRingsCount = maxRings;
        // For example, 30 correct out of 40 rings gives 75.
        percentage = (float)correctRings/maxRingsCount*100f;
    }

    static public float GetAverageAccuracy()
    {
        return (accuraciesSum / correctRings * 100f);
    }
}
