/*
 * Describes one race level and its player progress. Progress is loaded from PlayerPrefs on first
 * access and cached, and Save writes it back under keys built from the scene and level names.
 */
using System;
using TorviMex.Core;
using UnityEngine;

namespace TorviMex.Racing
{
    public enum GameModeType
    {
        Classic,
        TimeRace
    }

    [Serializable]
    public class GameMode
    {
        public GameModeType GameModeType;
    }

    [Serializable]
    public class LevelGroup
    {
        public string LevelGroupName;
    }

    /// <summary>
    /// A level: its race, reward and the player's progress, which is read from and saved to
    /// PlayerPrefs.
    /// </summary>
    [Serializable]
    public class RaceLevelConfig
    {
        public string LevelName;
        public string SceneName;
        public LevelGroup Group;
        public GameMode GameMode;
        public float RewardAmount;
        public RewardType RewardType;

        private LevelProgress levelProgress;

        public LevelProgress LevelProgress
        {
            get
            {
                // Loading happens on the first read only; missing keys give PlayerPrefs' defaults,
                // so a new level has 0 stars, time 0 and is locked.
                if (levelProgress == null)
                {
                    levelProgress = new LevelProgress
                    {
                        Stars = PlayerPrefs.GetInt(Key("Stars")),
                        TimeCompleted = PlayerPrefs.GetFloat(Key("Time")),
                        Unlocked = PlayerPrefs.GetInt(Key("Unlocked")) == 1
                    };
                }
                return levelProgress;
            }
            // Setting replaces the cached progress without writing it; Save must be called to
            // store it.
            set { levelProgress = value; }
        }

        public int Stars
        {
            get { return LevelProgress.Stars; }
        }

        public void Save()
        {
            PlayerPrefs.SetInt(Key("Stars"), LevelProgress.Stars);
            PlayerPrefs.SetFloat(Key("Time"), LevelProgress.TimeCompleted);
            PlayerPrefs.SetInt(Key("Unlocked"), LevelProgress.Unlocked ? 1 : 0);
        }

        private string Key(string value)
        {
            // A level named L1 in scene City gives the key City_L1_Stars for its stars.
            return SceneName + "_" + LevelName + "_" + value;
        }
    }
}
