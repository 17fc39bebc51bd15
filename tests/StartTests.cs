/*
 * Follows the whole path once: Play in the menu brings up the loading panel, the race loads and
 * counts down, a finish shows the summary, and Continue returns to the menu at normal speed.
 */
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void PlayLoadsTheRaceAndContinueReturnsToTheMenu()
        {
            Start(Scenes.MenuSceneName);
            Commands.Run("click Play");
            Assert.True(GameObject.Find("LoadingContainer").activeInHierarchy);
            Assert.Null(GameObject.Find("StoreContainer"));

            // At 2.5 s after Play the race has loaded and its countdown already reads 2.
            Commands.Run("wait 2.5");
            Assert.Equal("Race", Host.SceneName);
            Assert.Equal("2", Get<UnityEngine.UI.Text>("CountDown").text);

            Commands.Run("wait 2");
            Commands.Run("call _RaceManager Race_Manager.SetRaceFinished");
            Commands.Run("wait 1");
            Commands.Run("click Continue");
            Assert.Equal(Scenes.MenuSceneName, Host.SceneName);
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
