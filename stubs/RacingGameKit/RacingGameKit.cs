// Stand-in for the racing kit plug-in (RacingGameKit). Race_Manager drives the IRGKUI on its own
// GameObject: a countdown 3, 2, 1, 0 a second apart, then the race is ready and started and
// TimeTotal and each racer's time advance with game time; SetRaceFinished ends the race and the
// UI hears RaceFinished on the next frame. Standings, wrong way and checkpoints come from the
// kit's physics and AI, which are not here: the host sets those members.
using System.Collections.Generic;
using UnityEngine;

namespace RacingGameKit.Interfaces
{
    public interface IRGKUI
    {
        bool ShowCountdownWindow { get; set; }
        float CurrentCount { get; set; }
        void RaceFinished(string RaceType);
    }
}

namespace RacingGameKit
{
    using RacingGameKit.Interfaces;

    public class Racer_Detail : MonoBehaviour
    {
        public bool IsPlayer;
        public int RacerStanding;
        public float RacerTotalTime;
    }

    public class CheckPointItem : MonoBehaviour { }

    public class Race_Manager : MonoBehaviour
    {
        public string RaceType = "Classic";
        public List<Racer_Detail> RegisteredRacers = new List<Racer_Detail>();
        public bool IsRaceReady;
        public bool IsRaceStarted;
        public float TimeTotal;

        private IRGKUI ui;
        private float countdownStart;
        private bool finished;
        private bool finishReported;

        private void Start()
        {
            ui = GetComponent(typeof(IRGKUI)) as IRGKUI;
            countdownStart = Time.time;
        }

        private void Update()
        {
            float sinceStart = Time.time - countdownStart;
            if (!IsRaceStarted)
            {
                ui.ShowCountdownWindow = true;
                ui.CurrentCount = Mathf.Clamp(3 - (int)sinceStart, 0, 3);
                IsRaceReady = IsRaceStarted = ui.CurrentCount == 0;
            }
            else if (ui.ShowCountdownWindow && sinceStart >= 4f)
            {
                ui.ShowCountdownWindow = false;
            }
            if (finished)
            {
                if (!finishReported) ui.RaceFinished(RaceType);
                finishReported = true;
                return;
            }
            if (!IsRaceStarted) return;
            TimeTotal += Time.deltaTime;
            foreach (Racer_Detail racer in RegisteredRacers) racer.RacerTotalTime += Time.deltaTime;
        }

        public void SetRaceFinished()
        {
            finished = true;
        }
    }
}
