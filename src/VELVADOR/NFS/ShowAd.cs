/*
 * Shows AdMob interstitials, gated by the AdsEnabled value of the MonetizationDatabase asset and
 * by a local flag. Awake loads the asset from Resources, initialises AdmobAd with the interstitial
 * code and preloads an ad. ShowAdMethod shows an ad and then clears the flag until SwitchState
 * sets it again.
 */
using UnityEngine;
using VELVADOR.NFS;
using TorviMex.Core;

namespace VELVADOR.NFS{
	public class ShowAd : MonoBehaviour {
		
		private static ShowAd _instance = null;
		public static ShowAd Instance{
			get{return _instance;}
		}

		MonetizationDatabase database;

		private string adMobID;
		private bool isEnabled;

		public bool AutoStartAd;

		void Awake(){

			database = (MonetizationDatabase)Resources.Load ("MonetizationDatabase");
			isEnabled = database.AdsEnabled;
			adMobID = database.GetAdCode (enADProvideType.ADMOB, enADType.INTERSTITIAL);
			AdmobAd.Instance ().Init (adMobID);
			PreloadAdmob ();
			// Later copies still initialise and preload, but they do not replace Instance.
			if (_instance == null) {
				_instance = this;
			}
			
		}

		void Start(){

			if (AutoStartAd) {
				ShowAdMethod();
			}
		}

		public void ShowAdMethod(){

			Debug.Log ("Show AD!");
			// The database value is checked again at show time, so turning ads off in the asset
			// suppresses the ad even when the local flag is set.
			if (isEnabled && database.AdsEnabled) {
				AdmobAd.Instance ().ShowInterstitialAd ();
				// PreloadAdmob fetches the next interstitial; later calls show nothing until it
				// arrives and SwitchState(true).
				isEnabled = false;
				PreloadAdmob();
			}
		}

		void PreloadAdmob(){

			if(database.AdsEnabled){
				AdmobAd.Instance ().LoadInterstitialAd (true);
			}
		}

		public void SwitchState(bool result){

			isEnabled = result;
		}
	}
}
