/*
 * Drives the TorviMex UI library through the Test scene's example scripts: panels, fades, buttons,
 * animations and a queue. Each is checked against game time, which typed wait commands advance.
 * The constructor starts the scene and looks up the two panels and the Scaler animation that the
 * tests share. Log splits the printed output into trimmed lines so that tests can count or index
 * them. Timings are asserted as ranges because the host advances time frame by frame.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Example;
using TorviMex.UI;
using TorviMex.UI.Test;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // The TorviMex library and the scripts that try it, in the Test scene (started at 0.02 s).
    public class LibraryTests : GameTest
    {
        /// <summary>
        /// A subclass that counts its onClick calls. It is added to TestButton at run time to see
        /// whether a click reaches it.
        /// </summary>
        private class CountingButton : BaseButton
        {
            public int clicks;
            public override void onClick() { clicks++; }
        }

        private readonly BasePanel main, settings;
        private readonly BaseAnimation anim;

        public LibraryTests()
        {
            Start(Scenes.TestSceneName);
            main = Get<BasePanel>("MainPanel");
            settings = Get<BasePanel>("SettingsPanel");
            anim = Get<BaseAnimation>("Scaler");
        }

        private string[] Log(params string[] commands)
        {
            return Run(commands).Split('\n').Select(l => l.Trim()).ToArray();
        }

        private const string ToSettings = "raise TorviMex.Events.SwitchPanelEvent Panel=SettingsPanel";

        [Fact]
        public void MenuShowsTheStartPanelAfterASecondAndSwitchesOnEvent()
        {
            // The start panel appears at about one second: at 0.9 s it is not yet visible, and at
            // 1.1 s it is fully on while the settings panel is fully off.
            Commands.Run("wait 0.9");
            Assert.False(main.IsVisable);
            Commands.Run("wait 0.2");
            Assert.True(main.PanelContainer.activeInHierarchy && main.IsVisable && main.IsEnabled);
            Assert.False(settings.PanelContainer.activeInHierarchy || settings.IsVisable || settings.IsEnabled);

            Commands.Run(ToSettings);
            Assert.True(settings.PanelContainer.activeInHierarchy && settings.IsVisable && settings.IsEnabled);
            Assert.False(main.PanelContainer.activeInHierarchy || main.IsVisable || main.IsEnabled);
        }

        [Fact]
        public void TransitionFadesTheContainerTo0OnHideAnd04OnShowOverASecond()
        {
            Text title = Get<Text>("SettingsTitle");
            Image background = Get<Image>("SettingsBackground");
            // The settings panel starts hiding at about 1 s. Half a second later its title is
            // halfway between 1 and 0, and by 2.1 s its background has reached 0.
            Commands.Run("wait 1.5");
            Assert.InRange(title.color.a, 0.4f, 0.6f);
            Commands.Run("wait 0.6");
            Assert.Equal(0f, background.color.a);

            Commands.Run(ToSettings);
            Commands.Run("wait 1");
            // Showing a panel fades its container to 0.4 rather than to full alpha. TestText is
            // not faded and keeps 1.
            Assert.Equal(0.4f, title.color.a, 3);
            Assert.Equal(1f, Get<Text>("TestText").color.a);
        }

        [Fact]
        public void EachSwitchUpdatesEveryEnabledUIElement()
        {
            // Two UI elements are enabled when the start panel shows at about 1 s, so the line is
            // printed twice. Once TestText's BaseText is disabled, the next switch prints it only
            // once.
            Assert.Equal(2, Log("wait 1.1").Count(l => l == "Update UI Element!"));
            Commands.Run("set TestText BaseText.enabled false");
            Assert.Single(Log(ToSettings), l => l == "Update UI Element!");
        }

        [Fact]
        public void BackButtonEventIsLogged()
        {
            Assert.Contains("Clicked on the Back Button!", Log("raise BackButtonEvent"));
        }

        [Fact]
        public void ButtonClickReachesOnClickOnlyWhileEnabled()
        {
            // AddComponent puts a second handler on TestButton. Disabling that component alone
            // must stop its onClick.
            CountingButton button = GameObject.Find("TestButton").AddComponent<CountingButton>();
            Commands.Run("click TestButton");
            Assert.Equal(1, button.clicks);
            button.enabled = false;
            Commands.Run("click TestButton");
            Assert.Equal(1, button.clicks);
        }

        [Fact]
        public void AnimationCallsStartEachFrameUpdateAndCompletedOverItsOwnTime()
        {
            // Starts the animation at about 9.98 s of game time. Host.Run then drives its
            // callbacks for 1.1 s of frames.
            Commands.Run("wait 9.98");
            int starts = 0, completed = 0;
            List<float> progress = new List<float>();
            anim.StartAnimation(1f, () => starts++, () => completed++, () => progress.Add(anim.progressOfAnimation));
            Host.Run(0.9f);
            Assert.Equal(0, completed);
            Host.Run(0.2f);
            Assert.Equal(1, starts);
            Assert.Equal(1, completed);
            // About 50 updates in one second fits one update per 0.02 s frame. The first update
            // reports progress 0 and the last is close to 1.
            Assert.InRange(progress.Count, 50, 51);
            Assert.Equal(0f, progress[0]);
            Assert.InRange(progress.Last(), 0.98f, 1f);
        }

        [Fact]
        public void PingPongRunsInThenOutOverTheTotalTimeForTheObserver()
        {
            float start = Time.time;
            List<AnimationState> order = new List<AnimationState>();
            Dictionary<AnimationState, float> at = new Dictionary<AnimationState, float>();
            // The observer adds each state to order the first time it fires, and stores in at the
            // time, relative to start, of its latest firing.
            anim.StartAnimation(1f, false, true, s => { if (!at.ContainsKey(s)) order.Add(s); at[s] = Time.time - start; });
            Host.Run(1.2f);
            // Every AnimationState value must appear, in declaration order, within one ping-pong
            // run.
            Assert.Equal((AnimationState[])Enum.GetValues(typeof(AnimationState)), order);
            // With 1 s in total, the out half starts at about 0.5 s and completes at about 1 s.
            Assert.InRange(at[AnimationState.Started_Animate_Out], 0.5f, 0.56f);
            Assert.InRange(at[AnimationState.Completed_Animate_Out], 1f, 1.08f);
        }

        [Fact]
        public void LoopRepeatsTheAnimation()
        {
            int starts = 0, completed = 0;
            // A looping 0.5 s animation run for 1.2 s starts at 0, 0.5 and 1.0 s. It completes
            // only twice, because the third pass has not ended.
            anim.StartAnimation(0.5f, true, () => starts++, () => completed++);
            Host.Run(1.2f);
            Assert.Equal(3, starts);
            Assert.Equal(2, completed);
        }

        [Fact]
        public void ScalerGrowsToTwoHoldsHalfASecondAndShrinksBack()
        {
            // At cumulative times of 0.75, 1.55, 1.95, 2.8 and 3.6 s the scale must be halfway up,
            // at 2, still at 2, halfway down and back at 1.
            Func<float> scale = () => GameObject.Find("Scaler").transform.localScale.x;
            Commands.Run("wait 0.75");
            Assert.InRange(scale(), 1.45f, 1.55f);
            Commands.Run("wait 0.8");
            Assert.Equal(2f, scale());
            Commands.Run("wait 0.4");
            Assert.Equal(2f, scale());
            Commands.Run("wait 0.85");
            Assert.InRange(scale(), 1.45f, 1.55f);
            Commands.Run("wait 0.8");
            Assert.Equal(1f, scale());
        }

        [Fact]
        public void QueueRunsItsItemsOneAfterAnotherEachForItsWaitTime()
        {
            string[] log = Log("wait 3.2");
            // Each timestamp is the line printed right after the item's message. It is parsed with
            // the invariant culture so that the decimal point is read the same way under any
            // locale.
            Func<string, float> at = line => float.Parse(log[Array.IndexOf(log, line) + 1], CultureInfo.InvariantCulture);
            // The first item ends about 1 s after the scene starts at 0.02 s. The second item
            // starts in that same instant and lasts about 2 s.
            Assert.InRange(at("Item: First Ended!") - 0.02f, 1f, 1.1f);
            Assert.InRange(at("Item: Second Started!") - at("Item: First Ended!"), 0f, 0.001f);
            Assert.InRange(at("Item: Second Ended!") - at("Item: Second Started!"), 2f, 2.1f);
        }
    }
}
