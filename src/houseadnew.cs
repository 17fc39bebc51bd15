/*
 * Loads one house-ad banner when started, shows it on this object's RawImage and on a shared
 * material, and opens the ad's link when clicked. StartAds runs the load coroutine only while
 * startadonce is false, and OnDestroy clears that flag. The load reply is split on a marker: its
 * second part is kept as the click address and its third is fetched as the image. A click requests
 * a link from the click address and opens it only if it is a web or store link.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO.Compression;
using UnityEngine.UI;

[AddComponentMenu("NGUI/Interaction/Button")]
public class houseadnew : MonoBehaviour
{
    public int timer;
    public string bannerid = "YOUR_BANNER_ID";
    public int bwidth = 200;
    public int bheight = 166;
    public float bxp = 0.75f;
    public float byp = 0.4f;
    public bool startadonce = false;
    public bool destroyads = false;
    private Texture2D bannerimg;
    private string bannerurl;
    private bool loadedinfo = false;
    private float ratioscale = 0;
    private float newObjectWidth;
    private float newObjectHeight;
    public Material tempmat;

    public UnityEngine.UI.RawImage image;

    void Start()
    {        
        image = GetComponent<RawImage>();
        StartAds();
    }
    
    public void StartAds()
    {
        if (!startadonce)
        {
            startadonce = true;
            StartCoroutine(loadbanner());
        }
    }

    public void OnClick()
    {
        print("click");
        StartCoroutine(makeclick());
    }
    
    private IEnumerator loadbanner()
    {
        print(" loadhttp://banners.example/md.request.php?s="+bannerid+"&o=YOUR_CLIENT_ID&rt=android_app&u=Mozilla&o2=null&t=0&connection_type=null&listads=&c.mraid=1&sdk=banner&u_wv=MozillaAndroid");
        WWW www = new WWW("http://banners.example/md.request.php?s="+bannerid+"&o=YOUR_CLIENT_ID&rt=android_app&u=Mozilla&o2=null&t=0&connection_type=null&listads=&c.mraid=1&sdk=banner&u_wv=MozillaAndroid");
        yield return www;
        string[] arr = www.text.Split(new string[] { "-vg-" }, StringSplitOptions.None); 
        if (arr.Length < 3) yield break; // no reply, or no banner in it
        bannerurl=arr[1];
        
        www = new WWW(arr[2]);
        // LoadImageIntoTexture replaces this texture's contents and size with the downloaded
        // image.
        bannerimg = new Texture2D(300, 250, TextureFormat.RGB24, false);
        yield return www;
        www.LoadImageIntoTexture(bannerimg);
        print("start " + Screen.width);
        newObjectWidth = bwidth;
        newObjectHeight = bheight;
        loadedinfo = true;
        print("loadbanner");
        // The same texture goes to the shared material and the RawImage, so both show the banner.
        tempmat.mainTexture = bannerimg;
        image.texture =  bannerimg;
    }

    private IEnumerator makeclick()
    {
        Debug.Log(String.Format("bannerUrl: {0}", bannerurl)); 
        // The reply text itself is treated as the link to open, and is checked before use.
        WWW www = new WWW(bannerurl+"&givelink=1");
        yield return www;       
        if (vg_interstitial.IsWebOrStoreLink(www.text))
            Application.OpenURL(www.text);
    }

    void OnDestroy()
    {
        // Clearing the flag lets StartAds load again on this component's values.
        startadonce = false;
        print("bye ads");
    }
}
