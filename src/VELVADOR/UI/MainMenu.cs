/*
 * Runs the main menu's two exits, starting a race and quitting. A PlayLevelEvent or a direct call
 * plays the start sound and switches to the loading panel. After LoadingWaitTime seconds it shows
 * an ad if one was found and loads the race scene named in the database. Quitting saves progress,
 * car data and PlayerPrefs, then quits one second later.
 */
using UnityEngine;


using WelbeVel.Events;
using WelbeVel.UI;

using TorviMex.Racing;

namespace VELVADOR.UI
{
    public class MainMenu : BaseMenu
    {
        public LoadingPanel LoadingPanel;
        public float LoadingWaitTime = 1;

        public RaceGameDatabase Database;

        public AudioSource StartLevelSound;

        public VELVADOR.NFS.ShowAd ShowAd;

        void Awake()
        {
            // Without an assigned database, an asset named RaceGameDatabase is loaded from
            // Resources.
            if (Database == null)
                Database = (RaceGameDatabase)Resources.Load("RaceGameDatabase");
        }

        new void Start()
        {
			// Prefers an ad component found in the scene, then the singleton; ShowAd can still be
			// null, which Load checks.
			ShowAd = (VELVADOR.NFS.ShowAd) FindObjectOfType(typeof(VELVADOR.NFS.ShowAd));
			if (ShowAd == null)
				ShowAd = VELVADOR.NFS.ShowAd.Instance;

            ShowBottomBar();
        }

        public override void OnEnable()
        {
            base.OnEnable();
            EventSystem.Instance.AddListener<CustomActionEvent>(OnCustomActionEvent);
            EventSystem.Instance.AddListener<PlayLevelEvent>(OnPlayLevelEvent);
        }

        public override void OnDisable()
        {
            base.OnDisable();
            EventSystem.Instance.RemoveListener<CustomActionEvent>(OnCustomActionEvent);
            EventSystem.Instance.RemoveListener<PlayLevelEvent>(OnPlayLevelEvent);
        }

        public void ShowBottomBar()
        {
            var evt = new CustomActionEvent();
            // Action ID 1 with the label BottomBar asks listeners to show the bottom bar.
            evt.ID = 1;
            var bottombar = new MetaData();
            bottombar.StringType = "BottomBar";

            evt.Parameters = new MetaData[] { bottombar };

            EventSystem.Instance.Raise(evt);
        }

        void OnCustomActionEvent(CustomActionEvent evt)
        {
        }

        void OnPlayLevelEvent(PlayLevelEvent evt)
        {
            PlayLevel();
        }

        public void QuitGame()
        {
            SaveGame();
            // Invoke finds DelayedQuit by its name string, so renaming that method stops quitting.
            Invoke("DelayedQuit", 1);
        }

        void SaveGame()
        {
            Database.SaveGameProgress();
            Database.Cars.Save();
            PlayerPrefs.Save();
        }

        void DelayedQuit()
        {
            Application.Quit();
        }

        public void PlayLevel()
        {
            PlayStartLevelSound();
            LoadLevel();
        }

        private void PlayStartLevelSound()
        {
            StartLevelSound.Play();
        }

        public void LoadLevel()
        {
            var loadEvt = new SwitchPanelEvent();
            loadEvt.ID = LoadingPanel.PanelID;
            
            EventSystem.Instance.Raise(loadEvt);

            // The loading panel shows first; Load runs LoadingWaitTime seconds later, also found
            // by name.
            Invoke("Load", LoadingWaitTime);
        }

        void Load()
        {
            // An empty scene name means no race is set, so neither the ad nor a scene load
            // happens.
            if (Database.RaceInformation.SceneName == string.Empty)
                return;

            if (ShowAd != null) { ShowAd.ShowAdMethod(); }	
            Application.LoadLevel(Database.RaceInformation.SceneName);
        }
    }
}
