/*
 * Lets the player pick one of four steering schemes and keeps the choice in PlayerPrefs. Start
 * reads the saved ID and calls the matching SwitchTo method. That method hides the previous
 * control object, shows its own, highlights its button, sets the info sprite, saves the ID and
 * sets PlayerController's throttle and accelerometer flags. Separately, Update counts down the
 * info window's display time, then plays its hide animation and deactivates it half a second
 * later.
 */
using UnityEngine;

using UnityEngine.UI;

namespace VELVADOR.NFS
{
	/* Class used to swith between controls
	 */ 

	public class Controls: MonoBehaviour
	{
		// constants
		const string CONTROLS_PREFIX = "Controls_Prefix";

		// dependencies
		PlayerController playerController;

		// controlID images
		public Sprite TiltToSteerImage;
		public Sprite TiltAndIconsImage;
		[Tooltip("Be sure sprite will have landscape mode (width is bigger than height)")]
		public Sprite OnScreenControlsImage;
		public Sprite TapToSteerImage;

		// current displayed window with controls - has a canvas for scaling, written info
		[Space(10)]
		public GameObject CurrentControlsGO;
		public Image currentControlImage;
		public Animator AnimationController;
		[Range (0f, 10f)]
		[Tooltip("Default time of window display")]
		public float ShowCurrentControlsTime = 2f;
		[Tooltip("This bool is set on false on Level Manager to avoid window display at game start")]
		public bool ShowCurrentControlsAtStart = true;
		private float internalWaitForAnimTimer = 1f;
		
		// controlID gameobjects - UI Cars
		[Space(10)]
		public GameObject TiltToSteerGO;
		public GameObject TiltAndIconsGO;
		public GameObject OnScreenControlsGO;
		public GameObject TapToSteerGO;

		// controlID buttons
		[Space(10)]
		public Button TiltToSteerBtn;
		public Button TiltAndIconsBtn;
		public Button OnScreenControlsBtn;
		public Button TapToSteerBtn;
		public Color UsedControlsBtnColor;
		/// <summary>
		/// Read from TiltToSteerBtn in Awake and used to reset all four buttons.
		/// </summary>
		Color defaultBtnColor;

		/// <summary>
		/// Null until the first switch succeeds. DisableCurrentlyUsed hides it when the scheme
		/// changes.
		/// </summary>
		GameObject ControlUsed;
		/// <summary>
		/// 0 is tilt to steer, 1 tilt and icons, 2 on-screen controls and 3 tap to steer.
		/// </summary>
		int controlID;
		bool controlsLoaded;

		void Awake()
		{
			playerController = GetComponent<PlayerController>();
			if(TiltToSteerBtn != null)
				defaultBtnColor = TiltToSteerBtn.image.color;
		}

		void Start()
		{
			LoadControls();

			// Values outside 0 to 3 match no case, so a stored 7 activates no control object and
			// saves nothing.
			switch(controlID)
			{
			case 0:
				SwitchToTiltToSteer();
				break;
			case 1:
				SwitchToTiltAndIcons();
				break;
			case 2:
				SwitchToOnScreenControls();
				break;
			case 3:
				SwitchToTapToSteer();
				break;
			}
		}

		void Update()
		{
			if(!controlsLoaded)
				return;
			
			if(ShowCurrentControlsAtStart)
				ShowCurrentControls();			
		}

		void ShowCurrentControls()
		{
			if(!ShowCurrentControlsAtStart)
				return;

			Debug.Log ("ShowCurrentControls");

			if(ShowCurrentControlsTime > 0)
			{
				// The public field itself is used up as the remaining time. With the default of 2
				// at 60 frames per second, the window stays for about 120 frames.
				ShowCurrentControlsTime -= Time.deltaTime;
			} else
				if(ShowCurrentControlsTime <= 0)
				{
					// do not forget to place info panel for controls on each level as rewrite panel from previous level
					// panel may have different texts and a little different positions, build it in simple way
					AnimationController.SetBool("Show", false);
					// Clearing the flag stops Update from calling this method again, so the hide
					// steps and the Invoke below run only once.
					ShowCurrentControlsAtStart = false;			
				
					if(internalWaitForAnimTimer > 0)	// time for hide animation
						internalWaitForAnimTimer -= Time.deltaTime;
					else
						if(internalWaitForAnimTimer <= 0)
						{
							AnimationController.enabled = false;
						}

					Invoke("DestroyControlsWindow", 0.5f);	// invoke to avoid click to button to restart game
				}
		}

		void DestroyControlsWindow()
		{
			AnimationController.gameObject.SetActive(false);
		}

		void DisableCurrentlyUsed()
		{
			// On the first switch nothing is active yet, so the button colors are left as they
			// are.
			if(ControlUsed == null)
				return;
			
			ControlUsed.SetActive(false);
			if(TiltToSteerBtn != null)
				TiltToSteerBtn.image.color = defaultBtnColor;
			if(TiltAndIconsBtn != null)
				TiltAndIconsBtn.image.color = defaultBtnColor;
			if(OnScreenControlsBtn != null)
				OnScreenControlsBtn.image.color = defaultBtnColor;
			if(TapToSteerBtn != null)
				TapToSteerBtn.image.color = defaultBtnColor;
		}

		public void SwitchToTiltToSteer()
		{
			// A missing object makes the switch do nothing: the previous scheme stays active and
			// the saved ID is unchanged.
			if(TiltToSteerGO == null)
				return;
			
			DisableCurrentlyUsed();

			TiltToSteerGO.SetActive(true);
			ControlUsed = TiltToSteerGO;
			if(TiltToSteerBtn != null)
				TiltToSteerBtn.image.color = UsedControlsBtnColor;
			if(TiltToSteerImage != null)
				currentControlImage.sprite = TiltToSteerImage;
			controlID = 0;
			// Start's own switch also saves, which is how the first-launch fallback of 2 gets
			// written when OnScreenControlsGO is set.
			SaveControls();
			ToggleAutoThrottleAndAccelerometer(true, true);
		}

		public void SwitchToTiltAndIcons()
		{
			if(TiltAndIconsGO == null)
				return;
			
			DisableCurrentlyUsed();

			TiltAndIconsGO.SetActive(true);
			ControlUsed = TiltAndIconsGO;
			if(TiltAndIconsBtn != null)
				TiltAndIconsBtn.image.color = UsedControlsBtnColor;
			if(TiltAndIconsImage != null)
				currentControlImage.sprite = TiltAndIconsImage;
			controlID = 1;
			SaveControls();
			ToggleAutoThrottleAndAccelerometer(false, true);
		}

		public void SwitchToOnScreenControls()
		{
			if(OnScreenControlsGO == null)
				return;
			
			DisableCurrentlyUsed();

			OnScreenControlsGO.SetActive(true);
			ControlUsed = OnScreenControlsGO;
			if(OnScreenControlsBtn != null)
				OnScreenControlsBtn.image.color = UsedControlsBtnColor;
			if(OnScreenControlsImage != null)
				currentControlImage.sprite = OnScreenControlsImage;
			controlID = 2;
			SaveControls();
			ToggleAutoThrottleAndAccelerometer(true, false);
		}

		public void SwitchToTapToSteer()
		{
			if(TapToSteerGO == null)
				return;
			
			DisableCurrentlyUsed();

			TapToSteerGO.SetActive(true);
			ControlUsed = TapToSteerGO;
			if(TapToSteerBtn != null)
				TapToSteerBtn.image.color = UsedControlsBtnColor;
			if(TapToSteerImage != null)
				currentControlImage.sprite = TapToSteerImage;
			controlID = 3;
			SaveControls();
			ToggleAutoThrottleAndAccelerometer(true, false);
		}

		// CAR AUTOACCELERATION AND CONTROLS (at the start of game)
		void ToggleAutoThrottleAndAccelerometer(bool auto, bool accelemeter)
		{
			// For IDs 0 to 3 the switches pass (auto, accelerometer) as (true, true), (false,
			// true), (true, false) and (true, false).
			playerController.AccelerometerForSteer = accelemeter;
			playerController.AutoThrottle = auto;
		}

		void AdjustControlPosition()
		{

		}

		// tip: load/save in another class (if one script and a few games)
		void LoadControls()
		{
			// Because HasKey is checked first, GetInt's default of 0 never applies, and a first
			// launch starts on on-screen controls (2).
			if(PlayerPrefs.HasKey(CONTROLS_PREFIX))
				controlID = PlayerPrefs.GetInt(CONTROLS_PREFIX, 0);
			else
				controlID = 2;

			controlsLoaded = true;
		}

		void SaveControls()
		{
			// Only sets the value. PlayerPrefs.Save is never called in this class.
			PlayerPrefs.SetInt(CONTROLS_PREFIX, controlID);
		}
	}
}
