using System;

namespace TorviMex.Core
{
    /// <summary>
    /// The player's result on a level: stars earned, best time and whether it is unlocked.
    /// </summary>
    [Serializable]
    public class LevelProgress
    {
        public int Stars;
        public float TimeCompleted;
        public bool Unlocked;
    }

    public enum RewardType
    {
        Money
    }
}
