/*
 * Covers the menu's store and rating prompt. It checks purchases through Unibiller, store lookups
 * by item ID, and billing switching itself off when its inventory asset is absent. It also checks
 * the rating prompt's fade, thresholds and answers. Live reports whether a buy button can be
 * pressed. The rating tests set the static counters LevelsPlayed and SessionsStarted directly and
 * call CheckIfCanAskForRate. They then follow the CanvasGroup alpha as the prompt fades.
 */
using System.IO;
using TorviMex.Core;
using UnityEngine;
using UnityEngine.UI;
using VELVADOR.NFS;
using Xunit;
using Example;

namespace Tests;

public class StoreTests : GameTest
{
    static bool Live(string buy) => Get<Button>(buy).interactable;

    [Fact]
    public void BuyWaitsForBillingAndOnlyAPaidOneGivesMoney()
    {
        Start(Scenes.MenuSceneName);
        // Pressing a buy button disables both buy buttons until billing replies on the next frame.
        // An unpaid reply gives no money. A completed money_big purchase gives 50000 and turns ads
        // off.
        Get<Button>("Buy0").onClick.Invoke();
        Assert.False(Live("Buy0") || Live("Buy1"));
        Host.Step();
        Assert.Contains("purchase of money_small not paid", Output.ToString());
        Assert.True(Live("Buy0") && Live("Buy1"));
        Assert.Equal(0, Global.Money);
        Run("click Buy1");
        Unibiller.CompletePurchase("money_big");
        Assert.Equal(50000, Global.Money);
        Assert.False(((MonetizationDatabase)Resources.Load("MonetizationDatabase")).AdsEnabled);
    }

    [Fact]
    public void StoreFindsItemsByIdAndFillsItsEntries()
    {
        Start(Scenes.MenuSceneName);
        var store = Get<Store>("Store");
        Assert.Equal(new object[] { "Truck of cash", "10000 $ to spend on cars", 50000 },
            new object[] { store.GetIAPName("money_big"), store.GetIAPDescription("money_small"), store.GetIAPAmount("money_big") });
        var info = store.iapInformations[1];
        Assert.Equal(new[] { "money_big", "Truck of cash", "50000 $ to spend on cars" }, new[] { info.ID, info.TitleText.text, info.DescriptionText.text });
    }

    [Fact]
    public void BillingDeactivatesItselfWithoutTheInventory()
    {
        // Copying only the .asset files leaves out the billing inventory. The store object is then
        // missing and Buy0 makes no billing call. The finally block restores the resources folder
        // for the tests that follow.
        string folder = Resources.Folder, copy = Directory.CreateTempSubdirectory().FullName;
        foreach (string asset in Directory.GetFiles(folder, "*.asset")) File.Copy(asset, Path.Combine(copy, Path.GetFileName(asset)));
        Resources.Folder = copy;
        try
        {
            Start(Scenes.MenuSceneName);
            Assert.Null(GameObject.Find("Store"));
            Run("click Buy0");
            Assert.DoesNotContain("Unibill", Output.ToString());
        }
        finally { Resources.Folder = folder; }
    }

    [Fact]
    public void RatingFadesInThenOkOpensTheStoreAndOptsOut()
    {
        Start(Scenes.MenuSceneName);
        string market = "OpenURL: market://details?id=" + Get<RatingScript>("RatingScript").BundleID;
        // Half a second into the fade-in the alpha is about 0.5, and Oke still refuses clicks.
        // After the fade, Oke opens the market link built from BundleID, and a second later the
        // prompt is gone.
        Run("set RatingScript RatingScript.LevelsPlayed 3", "call RatingScript RatingScript.CheckIfCanAskForRate", "wait 0.5");
        Assert.InRange(Get<CanvasGroup>("RatingScript").alpha, 0.4f, 0.6f);
        Run("click Oke");
        Assert.Contains("Oke cannot be clicked", Output.ToString());
        Run("wait 0.6", "click Oke");
        Assert.Contains(market, Output.ToString());
        Run("wait 1");
        Assert.Null(GameObject.Find("RatingScript"));
    }

    [Fact]
    public void InstanceMakesAWorkingPromptWhereTheSceneHasNone()
    {
        // The Race scene has no prompt object, so RatingScript.Instance must create one that still
        // fades in to 1.
        Start("Race");
        RatingScript.LevelsPlayed = 3;
        RatingScript.Instance.CheckIfCanAskForRate();
        Run("wait 1.1");
        Assert.Equal(1, RatingScript.Instance.CanvasGroup.alpha);
    }

    [Theory]
    [InlineData(2, 2, false)]
    [InlineData(3, 0, true)]
    [InlineData(0, 3, true)]
    public void RatingAsksAtAThresholdAndResetsIt(int levels, int sessions, bool asked)
    {
        Start(Scenes.MenuSceneName);
        RatingScript.LevelsPlayed = levels;
        RatingScript.SessionsStarted = sessions;
        Run("call RatingScript RatingScript.CheckIfCanAskForRate", "wait 1.1");
        Assert.Equal(asked, Get<CanvasGroup>("RatingScript").alpha == 1);
        Assert.Equal(asked ? 0 : levels + sessions, RatingScript.LevelsPlayed + RatingScript.SessionsStarted);
    }

    [Theory]
    [InlineData("NotNow", true)]
    [InlineData("Never", false)]
    public void NotNowAndNeverFadeOutAndNeverRemovesThePrompt(string answer, bool kept)
    {
        Start(Scenes.MenuSceneName);
        RatingScript.SessionsStarted = 3;
        // 0.35 s after the answer the prompt is fading out. A second later Never has removed it,
        // and it stays gone in the next run, while NotNow keeps it.
        Run("call RatingScript RatingScript.CheckIfCanAskForRate", "wait 1.1", "click " + answer, "wait 0.35");
        Assert.InRange(Get<CanvasGroup>("RatingScript").alpha, 0.1f, 0.4f);
        Run("wait 1");
        Assert.Equal(kept, GameObject.Find("RatingScript") != null);
        Restart();
        Start(Scenes.MenuSceneName);
        Assert.Equal(kept, GameObject.Find("RatingScript") != null);
    }
}
