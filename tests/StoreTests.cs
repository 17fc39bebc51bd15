using System.IO;
using TorviMex.Core;
using UnityEngine;
using UnityEngine.UI;
using VELVADOR.NFS;
using Xunit;
using static Tests.MenuTests;

namespace Tests;

public class StoreTests : GameTest
{
    static bool Live(string buy) => Get<Button>(buy).interactable;

    [Fact]
    public void BuyWaitsForBillingAndOnlyAPaidOneGivesMoney()
    {
        var output = Menu();
        Get<Button>("Buy0").onClick.Invoke();
        Assert.False(Live("Buy0") || Live("Buy1"));
        Host.Step();
        Assert.Contains("purchase of money_small not paid", $"{output}");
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
        Menu();
        var store = Get<Store>("Store");
        Assert.Equal(new object[] { "Truck of cash", "10000 $ to spend on cars", 50000 },
            new object[] { store.GetIAPName("money_big"), store.GetIAPDescription("money_small"), store.GetIAPAmount("money_big") });
        var info = store.iapInformations[1];
        Assert.Equal(new[] { "money_big", "Truck of cash", "50000 $ to spend on cars" }, new[] { info.ID, info.TitleText.text, info.DescriptionText.text });
    }

    [Fact]
    public void BillingDeactivatesItselfWithoutTheInventory()
    {
        string folder = Resources.Folder, copy = Directory.CreateTempSubdirectory().FullName;
        foreach (string asset in Directory.GetFiles(folder, "*.asset")) File.Copy(asset, Path.Combine(copy, Path.GetFileName(asset)));
        Resources.Folder = copy;
        try
        {
            var output = Menu();
            Assert.Null(GameObject.Find("Store"));
            Run("click Buy0");
            Assert.DoesNotContain("Unibill", $"{output}");
        }
        finally { Resources.Folder = folder; }
    }

    [Fact]
    public void RatingFadesInThenOkOpensTheStoreAndOptsOut()
    {
        var output = Menu();
        Run("set RatingScript RatingScript.LevelsPlayed 3", "call RatingScript RatingScript.CheckIfCanAskForRate", "wait 0.5");
        Assert.InRange(Get<CanvasGroup>("RatingScript").alpha, 0.4f, 0.6f);
        Run("click Oke");
        Assert.Contains("Oke cannot be clicked", $"{output}");
        Run("wait 0.6", "click Oke");
        Assert.Contains("OpenURL: market://details?id=com.vg.carracingfever3d", $"{output}");
        Run("wait 1");
        Assert.Null(GameObject.Find("RatingScript"));
    }

    [Theory]
    [InlineData(2, 2, false)]
    [InlineData(3, 0, true)]
    [InlineData(0, 3, true)]
    public void RatingAsksAtAThresholdAndResetsIt(int levels, int sessions, bool asked)
    {
        Menu();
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
        Menu();
        RatingScript.SessionsStarted = 3;
        Run("call RatingScript RatingScript.CheckIfCanAskForRate", "wait 1.1", "click " + answer, "wait 0.2");
        Assert.InRange(Get<CanvasGroup>("RatingScript").alpha, 0.1f, 0.4f);
        Run("wait 1");
        Assert.Equal(kept, GameObject.Find("RatingScript") != null);
        Restart();
        Menu();
        Assert.Equal(kept, GameObject.Find("RatingScript") != null);
    }
}
