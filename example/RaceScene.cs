/*
 * Builds the race scene in code: a HUD root, the race manager with its RaceUI, the player's car
 * and three opponent roots are all created inactive, wired and then switched on. RaceUI gets
 * references to every HUD text, countdown light and summary part it drives. Each Racer_Detail is
 * added to the manager's RegisteredRacers list with a starting standing. The summary screen is
 * wired to RaceUI but left out of activation.
 */
using RacingGameKit;
using TorviMex.Racing;
using UnityEngine;
using UnityEngine.UI;
using VELVADOR.NFS;

namespace Example
{
    public static partial class Scenes
    {
        // The race: the race manager with its HUD, the player's car with its controls, three
        // opponents, and the summary screen, inactive until RaceUI shows it.
        private static void BuildRace()
        {
            GameObject hud = Root("HUD");
            GameObject managerObject = Root("_RaceManager");
            RaceUI ui = managerObject.AddComponent<RaceUI>();
            // The manager is read from the object with GetComponent right after RaceUI is added,
            // not added here.
            Race_Manager manager = managerObject.GetComponent<Race_Manager>();
            ui.CountDownText = Text("CountDown", hud, string.Empty);
            ui.CountDownTextGO = ui.CountDownText.gameObject;
            // The countdown text is created active by the helper, then switched off; RaceUI keeps
            // its GameObject for turning it back on.
            ui.CountDownTextGO.SetActive(false);
            ui.CountDownImagesGO = Child("CountDownLights", hud, false);
            ui.CountDownRed = Image("Red", ui.CountDownImagesGO);
            ui.CountDownYellow = Image("Yellow", ui.CountDownImagesGO);
            ui.CountDownGreen = Image("Green", ui.CountDownImagesGO);
            // The three lights are disabled as well as sitting under an inactive container, and
            // the show command lists only enabled Images.
            ui.CountDownRed.enabled = ui.CountDownYellow.enabled = ui.CountDownGreen.enabled = false;
            ui.WrongWayGO = Text("WrongWay", hud, "Wrong way!").gameObject;
            ui.WrongWayGO.SetActive(false);
            ui.StandingText = Text("Standing", hud, string.Empty);
            ui.SpeedText = Text("Speed", hud, string.Empty);
            ui.TimeText = Text("Time", hud, string.Empty);

            GameObject car = Root("PlayerCar");
            Racer_Detail player = car.AddComponent<Racer_Detail>();
            // The player starts at standing 4, behind the three opponents, which get 1 to 3.
            player.IsPlayer = true;
            player.RacerStanding = 4;
            // The player is registered first, so RegisteredRacers holds the player followed by
            // Opponent1, Opponent2 and Opponent3.
            manager.RegisteredRacers.Add(player);
            car.AddComponent<PlayerHealth>().MaxHealth = 100;
            car.AddComponent<Rigidbody>();
            car.AddComponent<SpeedPusher>();
            car.AddComponent<PlayerController>();
            Controls controls = car.AddComponent<Controls>();
            // Each of the four control modes gets a blank sprite, an inactive controls object and
            // a button wired to its switch method.
            controls.TiltToSteerImage = BlankSprite();
            controls.TiltAndIconsImage = BlankSprite();
            controls.OnScreenControlsImage = BlankSprite();
            controls.TapToSteerImage = BlankSprite();
            controls.CurrentControlsGO = Child("ControlsWindow", hud);
            controls.AnimationController = controls.CurrentControlsGO.AddComponent<Animator>();
            // The Show flag is set on the Animator while the car and HUD are still inactive.
            controls.AnimationController.SetBool("Show", true);
            controls.currentControlImage = Image("ControlsWindowImage", controls.CurrentControlsGO);
            controls.TiltToSteerGO = Child("TiltToSteerControls", hud, false);
            controls.TiltAndIconsGO = Child("TiltAndIconsControls", hud, false);
            controls.OnScreenControlsGO = Child("OnScreenControls", hud, false);
            // All four controls objects start inactive, leaving the choice of visible mode to
            // Controls.
            controls.TapToSteerGO = Child("TapToSteerControls", hud, false);
            controls.TiltToSteerBtn = Button("TiltToSteer", hud, controls.SwitchToTiltToSteer);
            controls.TiltAndIconsBtn = Button("TiltAndIcons", hud, controls.SwitchToTiltAndIcons);
            controls.OnScreenControlsBtn = Button("OnScreen", hud, controls.SwitchToOnScreenControls);
            controls.TapToSteerBtn = Button("TapToSteer", hud, controls.SwitchToTapToSteer);
            // The green colour marks the button of the controls in use.
            controls.UsedControlsBtnColor = new Color(0f, 1f, 0f);

            GameObject[] opponents = new GameObject[3];
            for (int i = 0; i < opponents.Length; i++)
            {
                opponents[i] = Root("Opponent" + (i + 1));
                Racer_Detail opponent = opponents[i].AddComponent<Racer_Detail>();
                // Loop index 0 gives Opponent1 standing 1, and index 2 gives Opponent3 standing 3.
                opponent.RacerStanding = i + 1;
                manager.RegisteredRacers.Add(opponent);
            }

            GameObject summaryObject = Root("SummaryScreen");
            SummaryScreen summary = summaryObject.AddComponent<SummaryScreen>();
            // This is the same Resources asset that Scenes.Register reads for the race scene's
            // name.
            summary.Database = (RaceGameDatabase)Resources.Load("RaceGameDatabase");
            summary.analitics = summaryObject.AddComponent<AnaliticsBehaviour>();
            summary.LevelNameText = Text("LevelName", summaryObject, string.Empty);
            summary.ResultText = Text("Result", summaryObject, string.Empty);
            summary.RewardText = Text("Reward", summaryObject, string.Empty);
            summary.StarFill1 = Image("Star1", summaryObject);
            summary.StarFill2 = Image("Star2", summaryObject);
            summary.StarFill3 = Image("Star3", summaryObject);
            // Since the summary root is not activated below, GameObject.Find cannot see these
            // buttons, and the click command reports them as not clickable until the summary is
            // shown.
            Button("Restart", summaryObject, summary.Restart);
            Button("Continue", summaryObject, summary.Continue);
            ui.SummaryScreen = summary;

            // The HUD, manager and player car are activated before the opponents, so their Awake
            // and OnEnable run first.
            Activate(hud, managerObject, car);
            Activate(opponents);
        }
    }
}
