/*
 * These xUnit tests start the menu scene through the GameTest base and drive it with text commands
 * such as click, wait, call and set. They then check four things: the output text the run writes,
 * the entries in Ads.Log, which named objects can still be found, and the values of Time.timeScale
 * and PlayerPrefs. Interstitials are counted by their output line, and the ad server's pings by
 * the start of each log entry. Several tests write PlayerPrefs keys before starting so that the
 * scene begins in a chosen state.
 */
using System;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class AdTests : GameTest
    {
        private int InterstitialsShown()
        {
            // Splitting on the marker gives one piece more than there are occurrences, so Length -
            // 1 is the count; for example, two shows give three pieces and a result of 2.
            return Output.ToString().Split("AdMob: interstitial shown").Length - 1;
        }

        private static int Pings(string kind)
        {
            // Counts the entries that begin with the given kind, so each ping is counted by its
            // leading word and not by its whole text.
            return Ads.Log.Count(l => l.StartsWith(kind));
        }

        // The interstitial preloaded at the start shows as the race loads; the Ads object
        // outlives the menu and the summary after the race shows the next one.
        [Fact]
        public void TheRaceAndItsSummaryShowAnInterstitial()
        {
            Start(Scenes.MenuSceneName);
            Commands.Run("click Play");
            Commands.Run("wait 2.5");
            Assert.Equal(1, InterstitialsShown());
            Commands.Run("call _RaceManager Race_Manager.SetRaceFinished");
            Commands.Run("wait 1");
            Assert.True(GameObject.Find("Result").activeInHierarchy);
            Assert.Equal(2, InterstitialsShown());
        }

        [Fact]
        public void AfterAPurchaseNoInterstitialIsShown()
        {
            Start(Scenes.MenuSceneName);
            Commands.Run("call Ads ShowAd.ShowAdMethod");
            Assert.Equal(1, InterstitialsShown());
            Commands.Run("wait 0.1");
            Unibiller.CompletePurchase("money_small");
            // The first call above shows one interstitial; this second call, made after the
            // purchase, must leave the count at 1.
            Commands.Run("call Ads ShowAd.ShowAdMethod");
            Assert.Equal(1, InterstitialsShown());
        }

        [Fact]
        public void CrossPromoShowsItsBannerAndClickOpensTheLink()
        {
            Start(Scenes.MenuSceneName);
            Commands.Run("wait 0.1");
            GameObject promo = GameObject.Find("CrossPromo");
            RawImage image = promo.GetComponent<RawImage>();
            Assert.True(image.enabled);
            Assert.Equal(300, image.texture.width);
            Assert.Equal(new Vector2(150, 125), image.rectTransform.sizeDelta);
            // Assert.Same requires that the RawImage and the component's material hold the same
            // texture object, not just equal sizes.
            Assert.Same(image.texture, promo.GetComponent<VELVADOR.NFS.CrossPromo>().tempmat.mainTexture);

            Commands.Run("click CrossPromo");
            Assert.Contains("OpenURL: http://store.example/apps/com.example.rally", Output.ToString());
        }

        [Fact]
        public void HouseAdShowsItsBannerAndClickOpensTheLink()
        {
            Start(Scenes.MenuSceneName);
            Commands.Run("wait 0.1");
            GameObject ad = GameObject.Find("HouseAd");
            Texture texture = ad.GetComponent<RawImage>().texture;
            Assert.Equal(250, texture.height);
            Assert.Same(texture, ad.GetComponent<houseadnew>().tempmat.mainTexture);

            Commands.Run("click HouseAd");
            Assert.Contains("OpenURL: http://store.example/apps/com.example.drift", Output.ToString());
        }

        // The first run checks the install; the next shows the interstitial until clicked.
        [Fact]
        public void InterstitialShowsOnTheSecondRunAndClickOpensTheLink()
        {
            Start(Scenes.MenuSceneName);
            Commands.Run("wait 0.2");
            Assert.Equal(1, Pings("install check"));
            Assert.Null(GameObject.Find("Interstitial"));

            Restart();
            Start(Scenes.MenuSceneName);
            Commands.Run("wait 0.1");
            Assert.True(GameObject.Find("InterstitialCanvas").activeInHierarchy);
            Assert.Equal(300, Get<Image>("InterstitialImage").sprite.texture.width);
            // A time scale of 0 means the game is paused while the interstitial is up, and the
            // click must bring it back to 1.
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(1, Pings("impression"));
            int now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // The timeout is read after the show, so it lies at most 30 minutes (1800 s) past now;
            // the 5 s lower slack allows for the time between the show and this line. For example,
            // with now at 1000 the accepted range is 2795 to 2800.
            Assert.InRange(PlayerPrefs.GetInt("vginstshowtimeout"), now + 30 * 60 - 5, now + 30 * 60);

            Commands.Run("click InterstitialImage");
            Commands.Run("wait 0.1");
            Assert.Equal(1, Pings("click"));
            Assert.Contains("OpenURL: http://store.example/apps/com.example.rally", Output.ToString());
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(GameObject.Find("Interstitial"));
        }

        [Fact]
        public void AnInterstitialLinkThatIsNotAWebOrStoreLinkIsNotOpened()
        {
            // Writing this key puts the run straight into the second-run case that the earlier
            // test reaches through Restart.
            PlayerPrefs.SetInt("vginstsecondtime", 1);
            Start(Scenes.MenuSceneName);
            Commands.Run("wait 0.1");
            // Swaps the link for one with a scheme other than web or store; the click must still
            // be pinged and must close the ad, but must open nothing.
            Commands.Run("set Interstitial vg_interstitial.blink ftp://store.example/apps/com.example.rally");
            Commands.Run("click InterstitialImage");
            Commands.Run("wait 0.1");
            Assert.Equal(1, Pings("click"));
            Assert.DoesNotContain("OpenURL", Output.ToString());
            Assert.Null(GameObject.Find("Interstitial"));
        }

        [Fact]
        public void CloseHidesTheInterstitialWithoutAClick()
        {
            PlayerPrefs.SetInt("vginstsecondtime", 1);
            Start(Scenes.MenuSceneName);
            Commands.Run("wait 0.1");
            Commands.Run("click InterstitialClose");
            Commands.Run("wait 0.1");
            Assert.Equal(1f, Time.timeScale);
            Assert.Null(GameObject.Find("Interstitial"));
            Assert.Equal(0, Pings("click"));
        }

        [Fact]
        public void ASpotWithoutAnAdChecksTheInstallAndCloses()
        {
            PlayerPrefs.SetInt("vginstsecondtime", 1);
            Host.LoadScene(Scenes.MenuSceneName);
            // AdId is changed after the scene loads but before the first wait, so spot 2 is
            // already in place when the frames run.
            Get<vg_interstitial>("Interstitial").AdId = 2;
            Commands.Run("wait 0.2");
            Assert.Equal(1, Pings("install check"));
            Assert.Equal(0, Pings("impression"));
            Assert.Null(GameObject.Find("Interstitial"));
        }

        [Fact]
        public void BeforeTheShowTimeoutNoInterstitialLoads()
        {
            PlayerPrefs.SetInt("vginstsecondtime", 1);
            // A timeout one minute in the future means the show time has not yet been reached.
            PlayerPrefs.SetInt("vginstshowtimeout", (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 60);
            Start(Scenes.MenuSceneName);
            Commands.Run("wait 0.2");
            Assert.Equal(0, Pings("impression"));
            Assert.Null(GameObject.Find("Interstitial"));
        }
    }
}
