/*
 * Plays the Race scene through commands and checks its HUD, countdown, finish summary, saved
 * progress, player health and control schemes. A finish is forced by setting the player's standing
 * and then calling SetRaceFinished on _RaceManager. Damage is dealt by calling HitThePlayer.
 * Restart saves PlayerPrefs and resets the host, so money and progress are read back as a new run
 * would read them. The helpers read the text, presence and fill of objects found by name. Db loads
 * the race database, whose first level holds the results of the race played here.
 */
using Example;
using TorviMex.Racing;
using UnityEngine;
using UnityEngine.UI;
using VELVADOR.NFS;
using Xunit;

namespace Tests
{
    public class RaceTests : GameTest
    {
        static RaceUI UI => Get<RaceUI>("_RaceManager");
        const string Hit = "call PlayerCar PlayerHealth.HitThePlayer", Finish = "call _RaceManager Race_Manager.SetRaceFinished";
        /// <summary>
        /// Returns null when Find returns nothing, which the tests treat as hidden.
        /// </summary>
        static string Text(string name) => GameObject.Find(name)?.GetComponent<Text>().text;
        static bool On(string name) => GameObject.Find(name) != null;
        static float Fill(string name) => Get<Image>(name).fillAmount;
        static RaceGameDatabase Db => (RaceGameDatabase)Resources.Load("RaceGameDatabase");


        [Fact]
        public void CountdownTextShows321GoThenHides()
        {
            Start("Race");
            // Each count is checked in the middle of its second: 3 at 0.5 s, 2 at 1.5 s, 1 at 2.5
            // s and GO at 3.5 s. The text is gone by 4.5 s.
            foreach (string count in new[] { "3", "2", "1", "GO" })
            {
                Run("wait 0.5");
                Assert.Equal(count, Text("CountDown"));
                Run("wait 0.5");
            }
            Run("wait 0.5");
            Assert.False(On("CountDown"));
        }

        [Fact]
        public void CountdownImagesLightRedYellowGreenThenTurnOff()
        {
            Host.LoadScene("Race");
            // The countdown type is set between the load and the first step, so the scene starts
            // with lights instead of text.
            UI.CountDownType = RaceUI.enCountDownType.Images;
            Host.Step();
            // One more light comes on each second: red, then red and yellow, then all three. By
            // 4.5 s every light is off and their container is hidden.
            foreach (string lit in new[] { "Red", "RedYellow", "RedYellowGreen" })
            {
                Run("wait 0.5");
                Assert.True(On("CountDownLights"));
                Assert.Equal(lit, (UI.CountDownRed.enabled ? "Red" : "") + (UI.CountDownYellow.enabled ? "Yellow" : "") + (UI.CountDownGreen.enabled ? "Green" : ""));
                Run("wait 0.5");
            }
            Run("wait 1.5");
            Assert.False(On("CountDownLights") || UI.CountDownRed.enabled || UI.CountDownYellow.enabled || UI.CountDownGreen.enabled);
        }

        [Fact]
        public void WrongWaySignFollowsTheWindowFlag()
        {
            Start("Race");
            // A single 0.02 s wait is enough for the sign to follow the flag in either direction.
            Run("set _RaceManager RaceUI.ShowWrongWayWindow true", "wait 0.02");
            Assert.True(On("WrongWay"));
            Run("set _RaceManager RaceUI.ShowWrongWayWindow false", "wait 0.02");
            Assert.False(On("WrongWay"));
        }

        [Fact]
        public void HudShowsStandingSpeedAndTime()
        {
            Start("Race");
            Assert.Equal("/4", Text("Standing"));
            // Before any standing is set, the field shows only /4. The race clock lags game time
            // by about 3 s: 65.5 s shows 01:02, and a finish at 4 s records about 1 s.
            Run("wait 65.5", "set PlayerCar Racer_Detail.RacerStanding 2", "set PlayerCar Rigidbody.velocity 10,0,0", "wait 0.04");
            Assert.Equal("2/4", Text("Standing"));
            Assert.Equal("30 km", Text("Speed"));
            Assert.Equal("01:02", Text("Time"));
        }

        [Fact]
        public void SecondPlaceShowsSummaryPaysAndIsKept()
        {
            Start("Race");
            // The win is reported as soon as SetRaceFinished is called. The summary screen appears
            // only between 0.38 and 0.4 s later.
            string log = Run("wait 4", "set PlayerCar Racer_Detail.RacerStanding 2", Finish, "wait 0.38");
            Assert.Contains("Analytics: RaceWon", log);
            Assert.False(On("SummaryScreen"));
            Run("wait 0.02");
            // Second place gives 2 stars and $ 2000. The other rows give 3 stars for $ 3000 and 1
            // star for $ 1000, so the reward is 1000 per star.
            Assert.Equal(new[] { "Downtown", "Completed", "$ 2000" }, new[] { Text("LevelName"), Text("Result"), Text("Reward") });
            Assert.Equal(new[] { 1f, 1f, 0f }, new[] { Fill("Star1"), Fill("Star2"), Fill("Star3") });

            // After the restart, money, levels played, stars, time and the unlock of the next
            // level all come back from the saved prefs.
            Restart();
            Assert.Equal(2000, Global.Money);
            Assert.Equal(1, RatingScript.LevelsPlayed);
            Assert.Equal(2, Db.Levels[0].LevelProgress.Stars);
            Assert.InRange(Db.Levels[0].LevelProgress.TimeCompleted, 1f, 1.1f);
            Assert.True(Db.Levels[0].LevelProgress.Unlocked && Db.Levels[1].LevelProgress.Unlocked);
        }

        [Theory]
        [InlineData(1, "Completed", 3, "$ 3000", "RaceWon")]
        [InlineData(3, "Completed", 1, "$ 1000", "RaceWon")]
        [InlineData(4, "Failed", 0, "", "RaceLost")]
        public void StandingDecidesResultStarsAndReward(int standing, string result, int stars, string reward, string report)
        {
            Start("Race");
            string log = Run("wait 4", "set PlayerCar Racer_Detail.RacerStanding " + standing, Finish, "wait 0.4");
            Assert.Equal(new[] { result, reward }, new[] { Text("Result"), Text("Reward") });
            Assert.Equal(stars, Db.Levels[0].LevelProgress.Stars);
            Assert.Equal(stars >= 1, Fill("Star1") == 1);
            Assert.Equal(stars == 3, Fill("Star3") == 1);
            // Substring(2) drops the leading dollar sign and space, so $ 3000 gives 3000.
            Assert.Equal(stars > 0 ? int.Parse(reward.Substring(2)) : 0, Global.Money);
            Assert.Equal(stars > 0, Db.Levels[1].LevelProgress.Unlocked);
            Assert.Contains("Analytics: " + report, log);
        }

        [Fact]
        public void AWorseFinishKeepsTheBestStarsAndTime()
        {
            Start("Race");
            // A first place at 4 s saves 3 stars and about 1 s. The later third place at 6 s must
            // lower neither value.
            Run("wait 4", "set PlayerCar Racer_Detail.RacerStanding 1", Finish, "wait 0.4");
            Restart();
            Start("Race");
            Run("wait 6", "set PlayerCar Racer_Detail.RacerStanding 3", Finish, "wait 0.4");
            Restart();
            Assert.Equal(3, Db.Levels[0].LevelProgress.Stars);
            Assert.InRange(Db.Levels[0].LevelProgress.TimeCompleted, 1f, 1.1f);
        }

        [Fact]
        public void FourHitsAfterSevenSecondsBustTheWinner()
        {
            Start("Race");
            // Four hits after 7 s bust the player even from first place. Busting pays nothing and
            // reports PlayerBusted.
            string log = Run("wait 7", "set PlayerCar Racer_Detail.RacerStanding 1", Hit, Hit, Hit, Hit, "wait 0.4");
            Assert.Equal("Busted", Text("Result"));
            Assert.Equal(0, Global.Money);
            Assert.Contains("Analytics: PlayerBusted", log);
        }

        [Fact]
        public void DeathBeforeSevenSecondsIsIgnoredUntilTheNextHit()
        {
            Start("Race");
            // A death at 5 s does not end the race, even two seconds later. The next hit after
            // that does.
            Run("wait 5", Hit, Hit, Hit, Hit, "wait 2");
            Assert.False(On("SummaryScreen"));
            Run(Hit, "wait 0.4");
            Assert.Equal("Busted", Text("Result"));
        }

        [Fact]
        public void HitsTake25PlaySoundAndDieAtZero()
        {
            Start("Race");
            int died = 0;
            PlayerHealth.OnPlayerDied += () => died++;
            // Three hits of 25 leave 25. The fourth hit reaches 0 and fires OnPlayerDied once.
            string log = Run(Hit, Hit, Hit);
            Assert.Equal(25, Get<PlayerHealth>("PlayerCar").CurrentHealth);
            Assert.Contains("AudioSource PlayerCar: Play", log);
            Assert.Equal(0, died);
            Run(Hit);
            Assert.Equal(1, died);
        }

        [Fact]
        public void SetMaxHealthBeforeAwakeSetsHealthAndInstance()
        {
            GameObject car = new GameObject("Car2");
            // The object is inactive while the component is added, so SetMaxHealth runs before
            // Awake. Activating it then runs Awake, which must register the instance and keep the
            // health of 50.
            car.SetActive(false);
            PlayerHealth health = car.AddComponent<PlayerHealth>();
            health.SetMaxHealth(50);
            car.SetActive(true);
            Assert.Same(health, PlayerHealth.GetInstance());
            Assert.Equal(50, health.CurrentHealth);
        }

        [Fact]
        public void ControlsStartOnScreenAreRestoredAndWindowCloses()
        {
            Start("Race");
            Assert.True(On("OnScreenControls"));
            // The chosen scheme survives a restart: after TiltToSteer is clicked, the next run
            // starts with tilt controls.
            Run("click TiltToSteer");
            Restart();
            Start("Race");
            Assert.True(On("TiltToSteerControls"));
            // The controls window shows until about 2 s. Then its Show flag clears, and the object
            // is gone about half a second later.
            Run("wait 1.9");
            Animator animator = Get<Animator>("ControlsWindow");
            Assert.True(animator.GetBool("Show"));
            Run("wait 0.2");
            Assert.False(animator.GetBool("Show"));
            Assert.True(On("ControlsWindow"));
            Run("wait 0.5");
            Assert.False(On("ControlsWindow"));
        }

        [Theory]
        [InlineData("TiltToSteer", true, true)]
        [InlineData("TiltAndIcons", false, true)]
        [InlineData("OnScreen", true, false)]
        [InlineData("TapToSteer", true, false)]
        public void ControlsButtonSwitchesObjectColourAndCar(string button, bool auto, bool accelerometer)
        {
            Start("Race");
            // Clicking TapToSteer first means the tested button always changes the scheme,
            // including when that button is OnScreen.
            Run("click TapToSteer", "click " + button);
            foreach (string b in new[] { "TiltToSteer", "TiltAndIcons", "OnScreen", "TapToSteer" })
            {
                Assert.Equal(b == button, On(b + "Controls"));
                // Only the chosen scheme's button is green and only its controls object is
                // present. The other buttons are white and their controls are absent.
                Assert.Equal(b == button ? new Color(0f, 1f, 0f) : Color.white, Get<Image>(b).color);
            }
            PlayerController car = Get<PlayerController>("PlayerCar");
            // TiltAndIcons is the only scheme without auto throttle. Only the two tilt schemes
            // steer with the accelerometer.
            Assert.Equal(new[] { auto, accelerometer }, new[] { car.AutoThrottle, car.AccelerometerForSteer });
        }

        [Theory]
        [InlineData("Restart", "Race")]
        [InlineData("Continue", Scenes.MenuSceneName)]
        public void SummaryButtonsLoadTheirSceneAtNormalSpeed(string button, string scene)
        {
            Start("Race");
            Run("wait 4", Finish, "wait 0.4");
            // The time scale is set to 0 before the click, so the final assert shows that either
            // button puts it back to 1.
            Time.timeScale = 0;
            Run("click " + button);
            Assert.Equal(scene, Host.SceneName);
            Assert.False(On("SummaryScreen"));
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
