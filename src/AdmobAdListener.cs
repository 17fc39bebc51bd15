/*
 * Subscribes to the static AdmobAdAgent events while enabled and logs each one when debug is on.
 * Only the interstitial load result does more: a received interstitial passes true to
 * ShowAd.SwitchState, and a failed one passes false. Awake hands the agent this GameObject and a
 * shared static flag, Start fetches ShowAd, and OnDisable removes every handler that OnEnable
 * added.
 */
using UnityEngine;
using VELVADOR.NFS;

// Simple interstitial ad event listener. Change aspects of the running
// Game State in response to ad events, eg. Game State to Paused or Running.
public class AdmobAdListener : MonoBehaviour {

	/// <summary>
	/// Start replaces any inspector value with the ShowAd component on this same GameObject, or
	/// with null if there is none.
	/// </summary>
	public ShowAd ShowAd;
    /// <summary>
    /// Controls only the log lines. The two ShowAd.SwitchState calls run whatever its value.
    /// </summary>
    public bool debug = true;

    // Listen for Admob Events.
    void OnEnable() {
        // The events are static, so handlers stay attached until they are removed. Every += here
        // has a matching -= in OnDisable, and a new event needs both lines.
        AdmobAdAgent.OnReceiveAd += OnReceiveAd;
        AdmobAdAgent.OnFailedToReceiveAd += OnFailedToReceiveAd;
        AdmobAdAgent.OnPresentScreen += OnPresentScreen;
        AdmobAdAgent.OnDismissScreen += OnDismissScreen;
        AdmobAdAgent.OnLeaveApplication += OnLeaveApplication;
		
        AdmobAdAgent.OnReceiveAdInterstitial += OnReceiveAdInterstitial;		
        AdmobAdAgent.OnFailedToReceiveAdInterstitial += OnFailedToReceiveAdInterstitial;		
        AdmobAdAgent.OnPresentScreenInterstitial += OnPresentScreenInterstitial;		
        AdmobAdAgent.OnDismissScreenInterstitial += OnDismissScreenInterstitial;		
        AdmobAdAgent.OnLeaveApplicationInterstitial += OnLeaveApplicationInterstitial;		
		
        AdmobAdAgent.OnAdShown += OnAdShown;
        AdmobAdAgent.OnAdHidden += OnAdHidden;
    }
    // Remove Listeners for Admob Events.
    void OnDisable() {
        AdmobAdAgent.OnReceiveAd -= OnReceiveAd;
        AdmobAdAgent.OnFailedToReceiveAd -= OnFailedToReceiveAd;
        AdmobAdAgent.OnPresentScreen -= OnPresentScreen;
        AdmobAdAgent.OnDismissScreen -= OnDismissScreen;
        AdmobAdAgent.OnLeaveApplication -= OnLeaveApplication;
		
        AdmobAdAgent.OnReceiveAdInterstitial -= OnReceiveAdInterstitial;		
        AdmobAdAgent.OnFailedToReceiveAdInterstitial -= OnFailedToReceiveAdInterstitial;		
        AdmobAdAgent.OnPresentScreenInterstitial -= OnPresentScreenInterstitial;		
        AdmobAdAgent.OnDismissScreenInterstitial -= OnDismissScreenInterstitial;		
        AdmobAdAgent.OnLeaveApplicationInterstitial -= OnLeaveApplicationInterstitial;		
		
        AdmobAdAgent.OnAdShown -= OnAdShown;
        AdmobAdAgent.OnAdHidden -= OnAdHidden;
    }

	/// <summary>
	/// Static, so every AdmobAdListener shares this one flag. Awake passes it by ref, which lets
	/// RetainGameObject read and change it.
	/// </summary>
	private static bool _instanceFound = false;
	
	void Awake () 
	{
		AdmobAdAgent.RetainGameObject(ref _instanceFound, gameObject);
		AdmobAd.Instance();
	}
	
	void Start(){
		ShowAd = GetComponent<ShowAd>();
	}

	void OnReceiveAd() {
		if(debug) Debug.Log(GetType() + " - OnReceiveAd() Fired.");
	}
	
	void OnFailedToReceiveAd(string err) {
		if(debug) Debug.Log(GetType() + " - OnFailedToReceiveAd() Fired. Error: " + err);
	}
	
	void OnPresentScreen() {
		if(debug) Debug.Log(GetType() + " - OnPresentScreen() Fired.");
	}
	
	void OnDismissScreen() {
		if(debug) Debug.Log(GetType() + " - OnDismissScreen() Fired.");
	}
	
	void OnLeaveApplication() {
		if(debug) Debug.Log(GetType() + " - OnLeaveApplication() Fired.");
	}
	
	void OnReceiveAdInterstitial() {
		if(debug) Debug.Log(GetType() + " - OnReceiveAdInterstitial() Fired.");
		// The present, dismiss and leave events only log. Only the load success here and the
		// failure below change ShowAd.
		ShowAd.SwitchState(true);
	}
	
	void OnFailedToReceiveAdInterstitial(string err) {
		if(debug) Debug.Log(GetType() + " - OnFailedToReceiveAdInterstitial() Fired. Error: " + err);
		ShowAd.SwitchState(false);
	}
	
	void OnPresentScreenInterstitial() {
		if(debug) Debug.Log(GetType() + " - OnPresentScreenInterstitial() Fired.");
	}
	
	void OnDismissScreenInterstitial() {
		if(debug) Debug.Log(GetType() + " - OnDismissScreenInterstitial() Fired.");
	}
	
	void OnLeaveApplicationInterstitial() {
		if(debug) Debug.Log(GetType() + " - OnLeaveApplicationInterstitial() Fired.");
	}
	
	void OnAdShown() {
		if(debug) Debug.Log(GetType() + " - OnAdShown() Fired.");
	}

	void OnAdHidden() {
		if(debug) Debug.Log(GetType() + " - OnAdHidden() Fired.");
	}
}
