/*
 * Drives the race HUD and turns the race outcome into a result, progress and money. Each frame
 * Update finds the player's racer once the race is started and ready, works out the speed, and
 * refreshes the standing, speed, time, countdown and wrong-way widgets from fields set through the
 * public properties. When the race ends, RaceFinished runs CheckResult once and shows the
 * SummaryScreen 0.4 s later. A player death, reported through PlayerHealth's static event once
 * DelayedAction subscribes to it, ends the race as busted. In classic mode the result becomes
 * stars, a best time, level progress and a money reward in the RaceGameDatabase.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using RacingGameKit;
using RacingGameKit.Interfaces;
using TorviMex.Racing;
using VELVADOR.NFS;

/// <summary>
/// GetComponent in Start relies on this attribute to find the Race_Manager on the same object.
/// </summary>
[RequireComponent(typeof(Race_Manager))]
public class RaceUI : MonoBehaviour, IRGKUI{
    public enum enCountDownType{
        Text = 0,
        Images = 1
    }
    /// <summary>
    /// The countdown and wrong-way widgets read these fields every frame, so setting a property
    /// takes effect on the next Update.
    /// </summary>
    private bool showCountdownWindow;
    private bool showWrongwayWindow;
    private float currentCount;

    private Race_Manager raceManager;
    /// <summary>
    /// Taken from RegisteredRacers in Start; its Count is the total shown after the slash in the
    /// standing label.
    /// </summary>
    private List<Racer_Detail> racerList;
    /// <summary>
    /// Stays null until Update finds the player, and CheckResultClassic reads it without a null
    /// check.
    /// </summary>
    private Racer_Detail playerDetail;
    private bool playerChecked;
    private Rigidbody playerRB;

    public RaceGameDatabase Database;
    public SummaryScreen SummaryScreen;


    /// <summary>
    /// Written in Update when a player Rigidbody has been set, and also by SpeedPusher, so
    /// whichever Update runs later in a frame wins.
    /// </summary>
    public float PlayerSpeed;

    public enCountDownType CountDownType = enCountDownType.Text;

    public GameObject CountDownTextGO;
    public GameObject CountDownImagesGO;
    public GameObject WrongWayGO;

    public UnityEngine.UI.Image CountDownRed;
    public UnityEngine.UI.Image CountDownYellow;
    public UnityEngine.UI.Image CountDownGreen;
    public UnityEngine.UI.Text CountDownText;
    public UnityEngine.UI.Text StandingText;
    public UnityEngine.UI.Text SpeedText;
    public UnityEngine.UI.Text TimeText;

    public PlayerHealth PlayerHealth;

    public bool IsBusted;
    /// <summary>
    /// Makes RaceFinished act only once, even if the race manager reports the finish several times.
    /// </summary>
    bool resultChecked = false;

    public bool ShowCountdownWindow{
        set{
            showCountdownWindow = value;
        }
        get{
            return showCountdownWindow;
        }
    }

    public bool ShowWrongWayWindow{
        set{
            showWrongwayWindow = value;
        }
        get{
            return showWrongwayWindow;
        }
    }

    public float CurrentCount{
        set{
            currentCount = value;
        }
        get{
            return currentCount;
        }
    }

    private void OnDisable()
    {
        // Unsubscribes only if DelayedAction found an instance, matching the condition under which
        // it subscribed.
        if(PlayerHealth != null)
        {
            global::PlayerHealth.OnPlayerDied -= onPlayerDied;
        }
    }

    /// <summary>
    /// Runs 7 s after Start through Invoke, fetches the PlayerHealth singleton and, if it exists,
    /// listens for the static death event.
    /// </summary>
    private void DelayedAction()
    {
        PlayerHealth = global::PlayerHealth.GetInstance();

        if(PlayerHealth != null)
        {
            global::PlayerHealth.OnPlayerDied += onPlayerDied;
        }
    }

    private void Start() 
    {
        if(Database == null)
        {
            Database = (RaceGameDatabase)Resources.Load("RaceGameDatabase");
        }

        raceManager = GetComponent(typeof(Race_Manager)) as Race_Manager;
        
        racerList = raceManager.RegisteredRacers;
        playerChecked = false;
        Invoke("DelayedAction", 7.0f);
    }

    /// <summary>
    /// Ends the race and marks it busted, so CheckResult reports a failure instead of scoring the
    /// standing.
    /// </summary>
    private void onPlayerDied()
    {
        Debug.Log("onPlayerDied");
        raceManager.SetRaceFinished();
        IsBusted = true;
    }

    public void SetPlayerRigidbody(Rigidbody rb)
    {
        playerRB = rb;
    }

    void Update () 
    {
        // The scan does not stop at the first match, so if several racers are flagged as player
        // the last one is kept; playerChecked stops later frames from scanning again.
        if(raceManager.IsRaceStarted && raceManager.IsRaceReady && !playerChecked)
        {
            for(int i = 0; i < racerList.Count; i++)
            {
                if(racerList[i].IsPlayer)
                {
                    playerDetail = racerList[i];
                    playerChecked = true;
                    Debug.Log("Player: " + playerDetail.IsPlayer);
                }
            }
        }
        if(playerRB != null)
        {
            // The velocity magnitude is scaled by 3 before display; for example, 20 units per
            // second shows as "60 km".
            PlayerSpeed = playerRB.velocity.magnitude * 3;
        }

        UpdateText();
        UpdateCountDown();
        UpdateWrongWay();
    }
    
    void UpdateCountDown(){
        switch(CountDownType){
            case enCountDownType.Images:
                RenderCountDownImages();
                break;
            case enCountDownType.Text:
                RenderCountDownText();
                break;
        }
    }
    
    void RenderCountDownImages(){
        if(CountDownImagesGO == null){
            return;
        }
        if(CountDownRed == null || CountDownYellow == null || CountDownGreen == null){
            return;
        }
        // Lights build up as the count falls: at 3 only red is on, at 2 red and yellow, at 1 or
        // below all three. Once lit they stay on until the window is hidden, which turns all of
        // them off.
        if(showCountdownWindow){
            if(!CountDownImagesGO.activeInHierarchy){
                CountDownImagesGO.SetActive(true);
            }
            CountDownRed.enabled = true;
            if(currentCount <= 2){
                CountDownYellow.enabled = true;
            }
            if(currentCount <= 1){
                CountDownGreen.enabled = true;
            }
        }
        else{
            CountDownRed.enabled = false;
            CountDownYellow.enabled = false;
            CountDownGreen.enabled = false;
            if(CountDownImagesGO.activeInHierarchy){
                CountDownImagesGO.SetActive(false);
            }
        }
    }
    void RenderCountDownText(){
        if(CountDownTextGO == null){
            return;
        }
        if(CountDownText == null){
            return;
        }
        if(showCountdownWindow){
            if(!CountDownTextGO.activeInHierarchy){
                CountDownTextGO.SetActive(true);
            }
            // Any positive count is printed as is; zero or below shows "GO".
            if(currentCount > 0){
                CountDownText.text = string.Format("{0}", currentCount);
            }
            else{
                CountDownText.text = string.Format("{0}", "GO");
            }
        }
        else{
            if(CountDownTextGO.activeInHierarchy){
                CountDownTextGO.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// SetActive is called only when the visible state differs from the flag, so nothing is toggled
    /// on frames where nothing changed.
    /// </summary>
    void UpdateWrongWay(){
        if(showWrongwayWindow){
            if(!WrongWayGO.activeInHierarchy){
                WrongWayGO.SetActive(true);
            } 
        }
        else{
            if(WrongWayGO.activeInHierarchy){
                WrongWayGO.SetActive(false);
            }
        }
    }

    void UpdateText()
    {

        // Before the player is found, standing is empty and the label reads like "/6"; afterwards
        // it reads like "2/6".
        string standing = string.Empty;

        if(playerDetail != null)
        {
            standing = playerDetail.RacerStanding.ToString();
        }
        if(StandingText != null)
        {
            StandingText.text = standing + "/" + racerList.Count;
        }

        if(SpeedText != null)
        {
            SpeedText.text = string.Format("{0:0}{1}", PlayerSpeed, " km");
        }

        if(TimeText != null)
        {
            // Shows minutes and seconds only, for example 65.3 s of total race time as "01:05".
            TimeText.text = FormatTime(raceManager.TimeTotal, false, 2.0f);
        }
    }

    public void ShowResultsWindow()
    {
        Debug.Log(" - RaceUI @ShowResultsWindow");
    }

    public void RaceFinished(string RaceType)
    {
        Debug.Log(" - RaceUI @RaceFinished RaceType: " + RaceType);

        // The summary is scheduled before scoring, but CheckResult runs at once, so SetResult
        // fills the screen before it becomes active 0.4 s later.
        if(!resultChecked)
        {
            resultChecked = true;
            Invoke("DelayedShowResults", 0.4f);
            CheckResult();
        }
    }

    private void DelayedShowResults()
    {
        if(SummaryScreen != null)
        {
            SummaryScreen.gameObject.SetActive(true);
        }
    }

    void CheckResult()
    {
        RaceLevelConfig level = Database.RaceInformation.LevelConfig;

        // Busted takes priority over the game mode, so a dead player never gets stars, progress or
        // a reward.
        if(IsBusted)
        {
            Busted();
            return;
        }
        switch(level.GameMode.GameModeType)
        {
            case GameModeType.Classic:
                CheckResultClassic();
                break;

            case GameModeType.TimeRace:
                CheckResultTime();
                break;
        }
    }

    void Busted()
    {
        SummaryScreen.SetResult(SummaryScreen.ResultType.Failed, 0, -1, true);
    }

    /// <summary>
    /// Standing 1 gives Completed with 3 stars, 2 gives 2 stars, 3 gives 1 star, and any other
    /// standing is Failed with 0 stars.
    /// </summary>
    void CheckResultClassic()
    {
        int playerStanding = playerDetail.RacerStanding;
        float raceTime = playerDetail.RacerTotalTime;

        SummaryScreen.ResultType result = SummaryScreen.ResultType.Failed;

        int stars = 0;

        Debug.Log("playerStanding: " + playerStanding);
        if(playerStanding == 1)
        {
            Debug.Log("Player is first!: " + playerStanding);
            result = SummaryScreen.ResultType.Completed;
            stars = 3;

        }
        else if(playerStanding == 2)
        {
            Debug.Log("Player is second!: " + playerStanding);
            result = SummaryScreen.ResultType.Completed;
            stars = 2;
        }
        else if(playerStanding == 3)
        {
            Debug.Log("Player is third!: " + playerStanding);
            result = SummaryScreen.ResultType.Completed;
            stars = 1;
        }
        else
        {
            Debug.Log("Player is fouth or lower!: " + playerStanding);
            result = SummaryScreen.ResultType.Failed;
            stars = 0;
        }

        SummaryScreen.SetResult(result, raceTime, playerStanding, false);

        RaceLevelConfig levelConfig= Database.RaceInformation.LevelConfig;
        TorviMex.Core.LevelProgress levelProgress = Database.RaceInformation.LevelConfig.LevelProgress;

        
        // Keeps the best result: stored stars 2 and new 3 become 3. A stored time of 0 or less
        // counts as none, so stored 95.2 and new 90.1 become 90.1. Progress is written back before
        // saving.
        levelProgress.Stars = Math.Max(levelProgress.Stars, stars);
        levelProgress.TimeCompleted = levelProgress.TimeCompleted > 0.0f ? Math.Min(levelProgress.TimeCompleted, raceTime) : raceTime;
        levelProgress.Unlocked = true;
        Database.RaceInformation.LevelConfig.LevelProgress = levelProgress;
        levelConfig.Save();


        if(result == SummaryScreen.ResultType.Completed)
        {
            levelProgress.Unlocked = true;
        }

        if(levelProgress.Stars > 0)
        {
            if(levelProgress.Stars < stars)
            {
                levelProgress.Stars = stars;
            }
        }
        else
        {
            levelProgress.Stars = stars;
        }

        if(levelProgress.TimeCompleted > 0.0f)
        {
            if(levelProgress.TimeCompleted > raceTime)
            {
                levelProgress.TimeCompleted = raceTime;
            }
        }
        else
        {
            levelProgress.TimeCompleted = raceTime;
        }


        Database.RaceInformation.LevelConfig.LevelProgress = levelProgress;
            

        // The reward is granted before the second Save, so the save also covers the money change.
        AddReward(playerStanding, levelConfig);

        levelConfig.Save();
    }

    /// <summary>
    /// The reward falls by 1000 per place: with a RewardAmount of 5000, first gets 5000, second
    /// 4000, third 3000, and any other place gets 0. Money is added only when the reward type is
    /// Money.
    /// </summary>
    void AddReward(int position, RaceLevelConfig level)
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
            Database.AddMoney(rewardAmount);
        }
    }

    void CheckResultTime()
    {
    }



    public void PlayerCheckPointPassed(CheckPointItem PassedCheckpoint)
    {
        Debug.Log(" - RaceUI @PlayerCheckPointPassed Checkpoint: " + PassedCheckpoint.name);
    }

    /// <summary>
    /// Returns "00:00", or "00:00:00" when ShowFraction is true, for times of zero or less. Minutes
    /// and seconds come from the TimeSpan components; for example, 65.257 s gives "01:05", or
    /// "01:05.26" with the fraction and 2 decimals.
    /// </summary>
    public string FormatTime(float TimeValue ,bool ShowFraction, float FractionDecimals)
    {
        // Format the current time values to a textual representation
        string RetVal = "00:00:00";
        if (ShowFraction == false)
            RetVal = "00:00";

        if (TimeValue > 0)
        {
            TimeSpan t = TimeSpan.FromSeconds(TimeValue);
            float Minutes = t.Minutes;
            float Seconds = t.Seconds;
            // Hundredths of a second: 65.257 * 100 % 100 is about 25.7. Values of 99 or more are
            // shown as 0.
            float Fraction = TimeValue * 100 % 100;
            if (Fraction >= 99)
                {
                    Fraction = 0;
                }
            if (ShowFraction)
            {
                if (FractionDecimals == 2)
                {
                    RetVal = string.Format("{0:00}:{1:00}.{2:00}", Minutes, Seconds, Fraction);
                }
                else
                {
                    RetVal = string.Format("{0:00}:{1:00}.{2:0}", Minutes, Seconds, Fraction);
                }

            }
            else
            {
                RetVal = string.Format("{0:00}:{1:00}", Minutes, Seconds);
            }

        }
        return RetVal;
    }

}
