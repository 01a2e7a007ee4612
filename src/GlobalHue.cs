/*
 * Hues that cycle from 0 to 1 every 10 seconds, with the ring's half a turn ahead: at 12 s the
 * background is 0.2 and the ring is 0.7.
 */
using UnityEngine;

public static class GlobalHue
{
    const float SECONDS_TO_FULL_CHANGE = 10f;

    public static float currentBackgroundHue
    {
        get
        {
            return Mathf.Repeat(Time.time / SECONDS_TO_FULL_CHANGE, 1f);
        }
    }

    public static float currentRingHue
    {
        get
        {
            return Mathf.Repeat(Time.time / SECONDS_TO_FULL_CHANGE + 0.5f, 1f);
        }
    }
}
