/*
 * Exercises the menu scene: the Play flow and its ad, quitting, panel switching, the buy checker
 * that prices items against money, a notification handler and the up-down stepper. Listen
 * subscribes static handlers to EventSystem.Instance, and these write each raised event into heard
 * as a short string. A test can then compare the exact sequence of events. Tests that call Listen
 * after starting the scene see only what their own commands raise. The first test calls it before
 * starting the scene, so it also sees what the scene raises at start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Example;
using TorviMex.Racing;
using UnityEngine;
using VELVADOR.NFS;
using VELVADOR.UI;
using WelbeVel.Events;
using WelbeVel.UI;
using Xunit;

namespace Tests;

public class MenuTests : GameTest
{
    // What was raised. The bus outlives a run: equal delegates are added once.
    static readonly List<string> heard = new List<string>();
    /// <summary>
    /// Parameters are joined by commas, so a custom action with ID 4 and the parameters Car and
    /// False is recorded as 4:Car,False.
    /// </summary>
    static void Heard(CustomActionEvent e) => heard.Add(e.ID + ":" + string.Join(",", Array.ConvertAll(e.Parameters, p => p.Value)));
    static void Heard(NotificationEvent e) => heard.Add("notice " + e.ID);
    static void Heard(UpDownValueEvent e) => heard.Add("value " + e.NewValue);

    static void Listen()
    {
        // Clearing the list is what resets the record between tests, because the handlers stay
        // subscribed.
        heard.Clear();
        EventSystem.Instance.AddListener<CustomActionEvent>(Heard);
        EventSystem.Instance.AddListener<NotificationEvent>(Heard);
        EventSystem.Instance.AddListener<UpDownValueEvent>(Heard);
    }

    [Fact]
    public void MenuShowsBottomBarAndPlayLoadsTheRaceBehindAnAd()
    {
        Listen();
        Start(Scenes.MenuSceneName);
        // Starting the menu raises exactly one custom action: ID 1 with the parameter BottomBar.
        Assert.Equal(new[] { "1:BottomBar" }, heard);
        Run("raise PlayLevelEvent");
        Assert.Contains("StartLevelSound: Play", Output.ToString());
        Assert.NotNull(GameObject.Find("LoadingContainer"));
        // The ad appears between 0.9 and 1 s after Play, and by then the Race scene has loaded.
        Run("wait 0.9");
        Assert.DoesNotContain("Show AD!", Output.ToString());
        Run("wait 0.1");
        Assert.Contains("Show AD!", Output.ToString());
        Assert.Equal("Race", Host.SceneName);
    }

    [Theory]
    [InlineData("", false)]
    [InlineData("Race", true)]
    public void NoSceneNameOrNoShowAdShowsNoAd(string scene, bool noShowAd)
    {
        Start(Scenes.MenuSceneName);
        ((RaceGameDatabase)Resources.Load("RaceGameDatabase")).RaceInformation.SceneName = scene;
        if (noShowAd) Get<MainMenu>("MainMenu").ShowAd = null;
        Run("click Play", "wait 2");
        // With an empty scene name, the loading container stays up and no ad is shown. With a
        // scene name but ShowAd set to null, the container is gone after the load, and there is
        // still no ad.
        Assert.Equal(scene == "", GameObject.Find("LoadingContainer") != null);
        Assert.DoesNotContain("Show AD!", Output.ToString());
    }

    [Fact]
    public void QuitSavesToDiskThenQuitsOneSecondLater()
    {
        Start(Scenes.MenuSceneName);
        Run("click Quit");
        // The file at PLAYERPREFS_PATH must already hold the unlock keys right after the click,
        // before any wait.
        string saved = File.ReadAllText(Environment.GetEnvironmentVariable("PLAYERPREFS_PATH"));
        foreach (string key in new[] { "Race_Level 2_Unlocked", "Car_Sport_Unlocked" }) Assert.Contains(key, saved);
        // The quit itself is requested only after one full second.
        Run("wait 0.9");
        Assert.False(Host.QuitRequested);
        Run("wait 0.1");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void PanelsSubscribeAtStartAndShowOrHide()
    {
        // Before the first step Panels is empty. The panels add themselves on that first frame,
        // the loading panel first and the store second.
        Host.LoadScene(Scenes.MenuSceneName);
        List<BasePanel> panels = Get<MainMenu>("MainMenu").Panels;
        Assert.Empty(panels);
        Host.Step();
        BasePanel loading = panels[0], store = panels[1];
        Run("raise WelbeVel.Events.SwitchPanelEvent ID=2");
        Assert.True(store.IsEnabled && store.IsVisable && store.Container.activeInHierarchy);
        Assert.False(loading.IsEnabled || loading.IsVisable || loading.Container.activeInHierarchy);
        GameObject container = loading.Container;
        // With the loading panel's container set to null, switching to that panel still enables
        // and shows it. Its old container stays off, and so does the store's.
        loading.Container = null;
        Run("raise WelbeVel.Events.SwitchPanelEvent ID=1");
        Assert.True(loading.IsEnabled && loading.IsVisable);
        Assert.False(container.activeInHierarchy || store.Container.activeInHierarchy);
    }

    [Fact]
    public void BuyCheckerNoticesACarItCannotAffordAndIgnoresOtherIds()
    {
        Start(Scenes.MenuSceneName);
        Listen();
        // Only ID 2 is checked. Choosing Sport and then asking to buy a Car with no money raises
        // notice 3 and custom action 4 with False. ID 7 gets no answer.
        Run("raise SelectionValueEvent ID=1 Parameters=Sport", "raise CustomActionEvent ID=2 Parameters=Car", "raise CustomActionEvent ID=7 Parameters=Car");
        Assert.Equal(new[] { "2:Car", "notice 3", "4:Car,False", "7:Car" }, heard);
    }

    [Theory]
    [InlineData(5000, 1, "Car", true)]
    [InlineData(4999, 9, "Car", true)]
    [InlineData(0, 1, "Color", true)]
    [InlineData(999, 1, "Upgrade_Acceleration", false)]
    [InlineData(1000, 1, "Upgrade_TopSpeed", true)]
    [InlineData(1000, 1, "Upgrade_Nitro", true)]
    public void BuyCheckerPricesEachTypeAgainstMoney(int money, int selector, string type, bool affordable)
    {
        Start(Scenes.MenuSceneName);
        Global.Money = money;
        // Selector ID 1 changes the car, while ID 9 leaves Starter chosen. The rows show Sport
        // affordable at 5000, Starter at 4999, a colour at 0, and each upgrade at 1000 but not at
        // 999. Listen runs after the selections, so heard[^1] is the buy check's own answer.
        Run("raise SelectionValueEvent ID=1 Parameters=Starter", "raise SelectionValueEvent ID=" + selector + " Parameters=Sport");
        Listen();
        Run("raise CustomActionEvent ID=2 Parameters=" + type);
        Assert.Equal("4:" + type + "," + affordable, heard[^1]);
    }

    [Fact]
    public void HandlerFollowsTheLatestEventOfItsActionOnly()
    {
        Start(Scenes.MenuSceneName);
        // NotEnoughMoney turns on for notification 3, stays on through a panel switch, and turns
        // off for notification 4. Only the latest notification decides its state.
        var handler = Get<BaseEventHandler>("NotEnoughMoney");
        Run("raise NotificationEvent ID=3");
        Assert.True(handler.IsEnabled);
        Run("raise WelbeVel.Events.SwitchPanelEvent ID=3");
        Assert.True(handler.IsEnabled);
        Run("raise NotificationEvent ID=4");
        Assert.False(handler.IsEnabled);
    }

    [Theory]
    [InlineData(5, 0, "Increment Steps=2", 2)]
    [InlineData(5, 4, "Increment Steps=4", 5)]
    [InlineData(5, 1, "Decrement Steps=4", 0)]
    [InlineData(5, 3, "Increment Steps=1 GoToEnd=true", 5)]
    [InlineData(5, 3, "Decrement Steps=1 GoToEnd=true", 0)]
    [InlineData(6, 3, "Increment Steps=1", 3)]
    public void StepperStepsWithinBoundsAndAnnouncesEachStep(int id, float start, string step, float value)
    {
        // The rows bound stepper 5 to 0 through 5. Steps are clamped at either end, for example 4
        // plus 4 gives 5, and GoToEnd jumps straight to a bound. Each change is announced with the
        // new value. An event with ID 6 leaves the value at 3 and raises nothing.
        Start(Scenes.MenuSceneName);
        var stepper = Get<BaseUpDown>("UpgradeStepper");
        stepper.CurrentValue = start;
        Listen();
        Run("raise UpDownEvent ID=" + id + " Direction=" + step);
        Assert.Equal(value, stepper.CurrentValue);
        Assert.Equal(id == 5 ? new[] { "value " + value } : new string[0], heard);
    }
}
