/*
 * Results screen shown after a race. RaceUI calls SetResult to set the result text, analytics,
 * unlock and reward text. When RaceUI activates the object, OnEnable fills the star icons from the
 * level config, shows the level group name and shows an ad. Restart reloads the race scene and
 * Continue loads the menu scene. Both reset the time scale first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography;
using TorviMex.Racing;
using TorviMex.Core;
using System.Collections;

namespace VELVADOR.NFS
{
    public class SummaryScreen : MonoBehaviour 
    {
        public RaceGameDatabase Database;

        public Text LevelNameText;
        public Text ResultText;
        public Text RewardText;
        public AnaliticsBehaviour analitics;

        public GameObject Panel_Failed;
        public GameObject Panel_Completed;
        

        public string MenuSceneName = "Menu2";

        private RaceLevelConfig level;

        public Image StarFill1;
        public Image StarFill2;
        public Image StarFill3;

        public bool AnimateStars = false;
        public OverAllSounds SoundHandler;
        public ShowAd ShowAd;

        public float AnimateTime  = 0.5f; 
        public float DelayTime = 0.2f;

        public enum ResultType
        {
            Failed = 0,
            Completed = 1
        }
        
        void Awake()
        {
            // A database set in the inspector takes precedence; otherwise the shared
            // RaceGameDatabase resource is loaded.
            if(Database == null)
            {
                Database = (RaceGameDatabase)Resources.Load("RaceGameDatabase");
            }
        }

        void OnEnable()
        {
            // Looked up again each time the screen is enabled, and the ad is shown only if a
            // ShowAd exists in the scene.
            ShowAd = FindObjectOfType(typeof(ShowAd)) as ShowAd;

            if(AnimateStars == true)
            {
                StartCoroutine( SetAnimatedStars(Database.RaceInformation.LevelConfig.Stars));
            }
            else
            {
                SetStars(Database.RaceInformation.LevelConfig.Stars);
            }


            SetLevelInformation(Database.RaceInformation.LevelConfig.Group.LevelGroupName);

            if(this.ShowAd != null)
            {
                this.ShowAd.ShowAdMethod();
            }
        }


        public void Restart()
        {
            // Does nothing when no race scene name is stored.
            if(Database.RaceInformation.SceneName == string.Empty)
            {
                return;
            }

            // Resets the time scale to normal speed before loading, since Time.timeScale carries
            // over into the next scene.
            Time.timeScale = 1;

            Application.LoadLevel(Database.RaceInformation.SceneName);
        }


        void DelayedSwitchSound()
        {
            SoundHandler.SwitchSoundState();
        }

        public void Continue()
        {
            Time.timeScale = 1;

            Application.LoadLevel(MenuSceneName);
        }

        public void SetLevelInformation(string name)
        {
            LevelNameText.text = name;
        }

        /// <summary>
        /// Returns without any effect when no database is present. Otherwise it counts the level as
        /// played, then either labels a failure ("Busted" or "Failed") or marks the level
        /// completed, unlocks and saves the next level and shows the reward.
        /// </summary>
        public void SetResult(ResultType result, float time, int pos, bool busted)
        {

            if(Database == null)
            {
                return;
            }

            RatingScript.LevelsPlayed++;
            

            if(result == ResultType.Failed)
            {
                if(busted)
                {
                    ResultText.text = "Busted";
                    analitics.PlayerBusted();
                }
                else
                {
                    ResultText.text = "Failed";
                    analitics.RaceLost();
                }
            }
            else if(result == ResultType.Completed)
            {   
                ResultText.text = "Completed"; 
                Database.UnlockNextLevel();
                analitics.RaceWon();

                string _levelSceneName = Database.RaceInformation.SceneName;
                string _levelName =  Database.RaceInformation.LevelConfig.LevelName;

                Database.SaveLevelUnlocked(_levelSceneName, _levelName);

                SetRewardAmount(pos, Database.RaceInformation.LevelConfig);  
            }
        }


        void SetStars(int stars)
        {
            // Counts from 0 to 3 fill that many stars in order; any other value leaves the fills
            // unchanged.
            switch(stars)
            {
                case 0:
                  StarFill(0.0f, 0.0f, 0.0f);
                break;

                case 1:
                  StarFill(1.0f, 0.0f, 0.0f);
                break;

                case 2:
                    StarFill(1.0f, 1.0f, 0.0f);
                break;

                case 3:
                    StarFill(1.0f, 1.0f, 1.0f);
                break;
            }
        }

        /// <summary>
        /// Fills the stars one after another, each waiting for the previous coroutine to finish; 0
        /// stars animates nothing.
        /// </summary>
        IEnumerator SetAnimatedStars(int stars)
        {
            switch(stars)
            {
                case 0:
                break;

                case 1:
                    yield return StartCoroutine(AnimateStarFilling(StarFill1));
                break;

                case 2:
                    yield return StartCoroutine(AnimateStarFilling(StarFill1));
                    yield return StartCoroutine(AnimateStarFilling(StarFill2));
                break;

                case 3:
                    yield return StartCoroutine(AnimateStarFilling(StarFill1));
                    yield return StartCoroutine(AnimateStarFilling(StarFill2));
                    yield return StartCoroutine(AnimateStarFilling(StarFill3));
                    
                break;
            }

            yield return null;
        }
        
        IEnumerator AnimateStarFilling(Image star)
        {
            // Each star waits DelayTime before filling over about AnimateTime seconds.
            yield return new WaitForSeconds(DelayTime); 

            float counter = 0.0f;
            float fillAmount = 0.0f;

            while(counter < AnimateTime)
            {
                counter += Time.deltaTime;
                fillAmount = Mathf.Lerp(0.0f, 1.0f / AnimateTime, counter);
                
                star.fillAmount = fillAmount;
                
                yield return null;
            }

            // Sets the star to fully filled once the loop ends, whatever the last interpolated
            // value was.
            star.fillAmount = 1.0f;
        }

        void StarFill(float star1, float star2, float star3)
        {
            StarFill1.fillAmount = star1;
            StarFill2.fillAmount = star2;
            StarFill3.fillAmount = star3;
        }

        /// <summary>
        /// Uses the same place-based arithmetic as RaceUI.AddReward, so a RewardAmount of 5000 in
        /// second place shows "$ 4000". The text changes only for Money rewards.
        /// </summary>
        void SetRewardAmount(int position, RaceLevelConfig level)
        {
            int rewardAmount = 0;

            switch(position)
            {
                case 1:
                    rewardAmount = (int)level.RewardAmount;
                    break;

                case 2:
                    rewardAmount = (int)level.RewardAmount - 1000;
                    break;

                case 3:
                    rewardAmount = (int)level.RewardAmount - 2000;
                    break;
            }

            if(level.RewardType == TorviMex.Core.RewardType.Money)
            {
                RewardText.text =  string.Format("{0} {1}", "$", rewardAmount);
            }
        }
    }
}
