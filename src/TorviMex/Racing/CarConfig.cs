/*
 * Describes the buyable cars and their upgrade kinds. CarDatabase.Save writes each car's unlocked
 * flag to PlayerPrefs as 1 or 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TorviMex.Racing
{
    public enum BuyType
    {
        Car,
        Color,
        Upgrade_Acceleration,
        Upgrade_TopSpeed,
        Upgrade_Nitro
    }

    [Serializable]
    public class CarConfig
    {
        public string CarName;
        public int CarCost;
        public bool Unlocked;
    }

    /// <summary>
    /// The game's cars; Save keeps which of them are unlocked in PlayerPrefs.
    /// </summary>
    [Serializable]
    public class CarDatabase
    {
        public List<CarConfig> CarConfigs = new List<CarConfig>();

        public void Save()
        {
            foreach (CarConfig car in CarConfigs)
            {
                // A car named Rover is stored under Car_Rover_Unlocked; cars with the same name
                // share one key, and the last one written wins.
                PlayerPrefs.SetInt("Car_" + car.CarName + "_Unlocked", car.Unlocked ? 1 : 0);
            }
        }
    }
}
