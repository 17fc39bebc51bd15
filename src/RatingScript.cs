/*
 * Shows a fading rate-this-app prompt once the stored session or level counters reach their
 * thresholds, then hides or removes it based on the player's answer. The counters and the enabled
 * flag live in PlayerPrefs, so they persist between runs. Other code raises SessionsStarted or
 * LevelsPlayed and calls CheckIfCanAskForRate, and the next Update does the comparison. ShowWindow
 * starts AnimateIn and each answer starts AnimateOut. Answering Never or Oke clears IsEnabled and
 * removes the object a second later, and any instance that wakes while the flag is clear destroys
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using VELVADOR.NFS;
using TorviMex.Core;
public class RatingScript : MonoBehaviour {

	#region Singleton

	static object _lock          = new object();
	static bool  isApplicationQuiting = false;

	static RatingScript _instance;
	public static RatingScript Instance {
		get {
			// Once any RatingScript has run OnDestroy, this returns null instead of finding or
			// creating one.
			if (isApplicationQuiting)
			{ 
				return null;
			}

			lock (_lock) {
				if (_instance == null) {
					
					// A copy already in the scene is preferred, and a new GameObject is made only
					// when none is found.
					_instance = (RatingScript)FindObjectOfType(typeof(RatingScript));	
					// With several copies present, the first one found is returned without
					// creating anything.
					if (FindObjectsOfType(typeof(RatingScript)).Length > 1){
						
						return _instance;
					}
					
					if (_instance == null) {
						GameObject obj = new GameObject ("RatingScript");
						_instance = obj.AddComponent<RatingScript>();
					}
				}
				return _instance;
			}
		}
	}

	#endregion

	#region Const and Static variables

	const string SESIONS_STARTED_PREFIX = "SesionStartedPrefix";
	const string LEVELS_PLAYED_PREFIX   = "LevelsPlayedPrefix";
	const string ISENABLED_PREFIX       = "IsEnabled_Prefix";

	const string MARKET_LINK = "market://details?id=";

	public static int SessionsStarted
	{
		set { PlayerPrefs.SetInt (SESIONS_STARTED_PREFIX, value); }
		get { return PlayerPrefs.GetInt (SESIONS_STARTED_PREFIX, 0); }
	}

	public static int LevelsPlayed
	{
		set { PlayerPrefs.SetInt (LEVELS_PLAYED_PREFIX, value); }
		get { return PlayerPrefs.GetInt (LEVELS_PLAYED_PREFIX, 0); }
	}
	
	public bool IsEnabled {
		set { PlayerPrefs.SetInt (ISENABLED_PREFIX, value ? 1 : 0); }
		// The default of 1 keeps the prompt enabled until an answer stores 0.
		get { return PlayerPrefs.GetInt (ISENABLED_PREFIX, 1) == 1; }
	}
	
	#endregion

	#region Local Variables

	private string URL = string.Empty;
	public  string BundleID = "com.vg.carracingfever3d";
	public int AskAfterThisManyPlayedLevels   = 3;
	public int AskAfterThisManyPlayedSessions = 3;
	
	private bool isShowing;
	private bool checkForRating;

	public CanvasGroup CanvasGroup;
	public float AnimateInTime  = 1f;
	public float AnimateOutTime = 0.5f;
	#endregion
	
	#region MonoBehaviour

	void Awake () {

		// A prompt made by Instance has no CanvasGroup assigned.
		if (CanvasGroup == null) CanvasGroup = gameObject.AddComponent<CanvasGroup>();
		if (!IsEnabled) {
			DestroyRate ();
		}
		CanvasGroup.alpha = 0;
		CanvasGroup.blocksRaycasts = false;
		CanvasGroup.interactable = false;

		// The link is built once here, so a BundleID changed after Awake does not change the
		// opened URL.
		URL  = MARKET_LINK + BundleID;
	}

	void OnDestroy(){

		isApplicationQuiting = true;
	}
	
	void Update () {

		// A shown prompt that was answered is removed by DelayedAction, after its fade-out.
		if (!IsEnabled && !isShowing) {
			DestroyRate ();
		}

		// The flag makes each CheckIfCanAskForRate call trigger exactly one comparison.
		if (checkForRating) {
			checkForRating = false;

			if (!isShowing) {
				// With the default threshold of 3, a count of 3 shows the prompt and resets the
				// count to 0, while a count of 2 is left as it is.
				if(SessionsStarted >= AskAfterThisManyPlayedSessions){
					
					ShowWindow();
					SessionsStarted = 0;
				}
				if(LevelsPlayed >= AskAfterThisManyPlayedLevels){
					
					ShowWindow();
					LevelsPlayed = 0;
				}
			}
		}
	}

	#endregion

	#region Other Methods
	
	void DestroyRate(){

		CanvasGroup.alpha = 0;
		CanvasGroup.blocksRaycasts = false;
		CanvasGroup.interactable = false;
		_instance = null;
		Destroy(this.gameObject);
	}

	void OnChangedValues ()
	{	
		Debug.Log ("Value is changed");
	}

	[ContextMenu("Show Window")]
	void ShowWindow(){

		isShowing = true;
		StartCoroutine (AnimateIn());
	}

	[ContextMenu("Hide Window")]
	void HideWindow(){
		StartCoroutine (AnimateOut());
	}


	IEnumerator AnimateIn(){

		float counter = 0;
		while (counter < AnimateInTime) {

			counter += Time.deltaTime;
			// The alpha follows elapsed seconds rather than the fraction of AnimateInTime, so with
			// AnimateInTime 2 it reaches full after one second.
			CanvasGroup.alpha = Mathf.Clamp(counter, 0, 1);
			yield return null;
		}
		CanvasGroup.alpha = 1;
		// Input is enabled only after the fade-in completes.
		CanvasGroup.blocksRaycasts = true;
		CanvasGroup.interactable = true;
	}
	
	IEnumerator AnimateOut(){
		
		float counter = AnimateOutTime;
		while (counter > 0) {
			
			counter -= Time.deltaTime;
			// With AnimateOutTime 0.5 and 0.1-second frames, the alpha steps through 0.8, 0.6 and
			// so on down to 0.
			CanvasGroup.alpha = Mathf.Clamp(counter / AnimateOutTime, 0, 1);
			yield return null;
		}
		CanvasGroup.alpha = 0;
		CanvasGroup.blocksRaycasts = false;
		CanvasGroup.interactable = false;
	}

	void DelayedAction(){
		DestroyRate ();
	}

	public void Answer_NotNow(){

		Debug.Log ("Not Now Please!");
		HideWindow ();
		// The prompt stays, so a later check may show it again.
		isShowing = false;
	}

	public void Answer_Never(){

		Debug.Log ("NEVVVEERRRR!");
		HideWindow ();
		IsEnabled = false;
		// The one-second delay lets the default 0.5-second fade-out finish before the object is
		// destroyed.
		Invoke ("DelayedAction", 1f);
	}

	public void Answer_Oke(){

		Debug.Log ("OKE!");
		HideWindow ();
		Application.OpenURL(URL);
		IsEnabled = false;
		Invoke ("DelayedAction", 1f);
	}
	
	public void CheckIfCanAskForRate(){

		checkForRating = true;
	}

	#endregion
}
