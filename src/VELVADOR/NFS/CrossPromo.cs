using UnityEngine;
using System.Collections;
using TorviMex.Core;
using UnityEngine.UI;

namespace VELVADOR.NFS
{
	public class CrossPromo : MonoBehaviour {

		public MonetizationDatabase Database;
	
		public int bwidth = 300;
		public int bheight = 250;

		//Product of aspect ratio and the width or height respectively depending on landscape or portrait
		private string bannerUrl;
		private Texture2D bannerImg;
		private bool loadedinfo;

		private float ratioscale;
		private float imgWith;// the scaled image width
		private float imgHeight;// the scaled image height
		
		public string url = string.Empty;
		private bool started = false;
		private RawImage image; 
		public Material tempmat;
		/// <summary>
		/// SETTINGS OF THE BANNER
		/// You MUST ENTER THE SIZE OF THE BANNER YOU WANT (REQUEST BEFORE)
		/// </summary>
		public bool destroyads;
		
		void Awake () 
		{
			Database = (MonetizationDatabase)Resources.Load("MonetizationDatabase");
			// Without the resource, url stays empty and image is never fetched.
			if(Database == null)
				return;

			url = Database.GetCrossPromoUrl();

			Debug.Log("URL: " + url);

			image = gameObject.GetComponent<RawImage>();
			image.enabled =false;
		}
		// Use this for initialization
		/* (do not forget to set required width/height of banner from cross promo panel, maximum is 468x60
		 * banner will load ok even with 300x250 size) */
		void Start () 
		{
			StartAds();
		}

		public void StartAds(){
			// Prevents a second load while started is set. Only OnDestroy resets it.
			if(!started){
				started = true;
				StartCoroutine(LoadBanner()); // coroutine to load banner
			}
		}
		
		IEnumerator LoadBanner(){
			WWW www = new WWW(url);
			yield return www;

			// The reply is split on "-vg-": field 1 is the click URL and field 2 the image URL.
			// With fewer than three fields the banner stays hidden.
			string[] arr = www.text.Split(new string[]{"-vg-"},System.StringSplitOptions.None);
			if (arr.Length < 3) yield break; // no reply, or no banner in it
			bannerUrl = arr[1];

			Debug.Log("BannerUrl: " + bannerUrl);
			
			www = new WWW(arr[2]);
			Debug.Log("WWW: " + www);
			
			bannerImg = new Texture2D(bwidth, bheight, TextureFormat.ARGB32, false); // create texture with parameters from cross promo
			yield return www;
            www.LoadImageIntoTexture(bannerImg);
			loadedinfo = true;
            print("loadbanner");
            Debug.Log(bannerImg);
			tempmat.mainTexture = bannerImg;
			
			// Shown at half the requested size, using integer division: 300x250 gives 150x125.
			image.rectTransform.sizeDelta = new Vector2(bwidth / 2, bheight / 2);
			image.texture =bannerImg;
			image.enabled =true;
		}
		
		public void Click(){
			StartCoroutine(HandleClick());
		}
		
		IEnumerator HandleClick(){
			WWW www = new WWW(bannerUrl + "&givelink=1");
			yield return www;
			Debug.Log("Click: "+www.text);
			// The reply is opened only if vg_interstitial.IsWebOrStoreLink accepts it.
			if (vg_interstitial.IsWebOrStoreLink(www.text))
				Application.OpenURL(www.text);
		}
		
		void OnDestroy(){
			started = false;
		}
	}
}
