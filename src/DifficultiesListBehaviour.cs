/*
 * Holds per-difficulty tuning loaded from the DifficultiesList prefab and resolves a difficulty to
 * its entry. When none matches, it falls back to a default DifficultyInfo: NORMAL, both
 * multipliers 1, tolerance 0.20.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DifficultiesListBehaviour : DataBehaviour<DifficultiesListBehaviour> {
    [Serializable]
    public class DifficultyInfo {
        public Difficulty difficulty = Difficulty.NORMAL;
        public float ringAnimationDurationMultiplier = 1.0f;
        public float featuresFactorsMultiplier = 1.0f;
        public float tapTolerance = 0.20f;
    }

    public List<DifficultyInfo> difficulties;

    public static DifficultiesListBehaviour LoadInstance() {
        return LoadInstance("DifficultiesList");
    }

    public DifficultyInfo GetInfoForDifficulty(Difficulty difficulty) {
        // If the list holds duplicates, the first entry with a matching difficulty wins.
        DifficultyInfo element = difficulties.Find((info) => info.difficulty == difficulty);
        if (element != null) {
            return element;
        }

        return new DifficultyInfo();
    }

    public static DifficultyInfo LoadInfoFromInt(int difficulty) {
        // Integers outside the Difficulty enum get the default info without loading the prefab.
        if (Enum.IsDefined(typeof(Difficulty), difficulty)) {
            return LoadInfoFromDifficulty((Difficulty)difficulty);
        }

        return new DifficultyInfo();
    }

    public static DifficultyInfo LoadInfoFromDifficulty(Difficulty difficulty) {
        // The prefab is loaded on every call; the instance is not cached.
        return LoadInstance().GetInfoForDifficulty(difficulty);
    }
}
