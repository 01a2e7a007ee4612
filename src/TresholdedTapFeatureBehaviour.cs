/*
 * Tracks Score.combo and picks the last threshold whose minCombo it has reached. That threshold's
 * factor, scaled by difficultyFactor, is exposed to subclasses through currentFactor.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TresholdedTapFeatureBehaviour : TapFeatureBehaviour
{
    [Serializable]
    public class FeatureTreshold
    {
        public uint minCombo = 1;
        public float factor = 1f;
    }

    public List<FeatureTreshold> tresholds = new List<FeatureTreshold>();
    protected uint lastCombo;
    private FeatureTreshold currentTreshold;
    public float difficultyFactor;

    protected float currentFactor
    {
        get
        {
            // Below the first minimum, or with no thresholds, the factor is 0.
            if (currentTreshold == null)
                return 0f;
            else
                return currentTreshold.factor * difficultyFactor;
        }
    }

    protected virtual void Awake()
    {
        Score.onPointsChanged += OnPointsChanged;
    }

    protected virtual void OnDestroy()
    {
        Score.onPointsChanged -= OnPointsChanged;
    }

    void OnPointsChanged()
    {
        if (lastCombo != Score.combo)
        {
            lastCombo = Score.combo;

            if (tresholds.Count > 0)
            {
                currentTreshold = null; //we check every time (in ascending order)

                // The scan stops at the first threshold above the combo, so the list must be
                // ascending by minCombo; with minimums 1, 5 and 10 and a combo of 7, the second
                // threshold is chosen.
                for (int i = 0; i < tresholds.Count; i++)
                {
                    if (lastCombo < tresholds[i].minCombo)
                        break;

                    currentTreshold = tresholds[i];
                }
            }
        }
    }
}
