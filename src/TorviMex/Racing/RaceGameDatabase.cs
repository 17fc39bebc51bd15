using System;
using System.Collections.Generic;
using UnityEngine;

namespace TorviMex.Racing
{
    /// <summary>
    /// The race about to be played: its scene and level.
    /// </summary>
    [Serializable]
    public class RaceInformation
    {
        public string SceneName;
        public RaceLevelConfig LevelConfig;
    }

    /// <summary>
    /// The levels, the current race and the cars, loaded from Resources. Progress and unlocks are
    /// kept in PlayerPrefs so they outlast a run.
    /// </summary>
    public class RaceGameDatabase : ScriptableObject
    {
        public List<RaceLevelConfig> Levels = new List<RaceLevelConfig>();
        public RaceInformation RaceInformation;
        public CarDatabase Cars;

        public void SaveGameProgress()
        {
            foreach (RaceLevelConfig level in Levels)
            {
                level.Save();
            }
        }

        public void UnlockNextLevel()
        {
            int next = Levels.IndexOf(RaceInformation.LevelConfig) + 1;
            if (next > 0 && next < Levels.Count)
            {
                Levels[next].LevelProgress.Unlocked = true;
                Levels[next].Save();
            }
        }

        public void SaveLevelUnlocked(string sceneName, string levelName)
        {
            foreach (RaceLevelConfig level in Levels)
            {
                if (level.SceneName == sceneName && level.LevelName == levelName)
                {
                    level.LevelProgress.Unlocked = true;
                    level.Save();
                }
            }
        }

        public void AddMoney(int amount)
        {
            VELVADOR.NFS.Global.Money += amount;
        }
    }
}
