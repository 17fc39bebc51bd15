/*
 * Full-screen interstitial ad that survives scene loads. On first run it only records that it has
 * run and sends an install-check request; on later runs, once a saved timeout has passed, it
 * requests ad XML, skips ads whose package is already installed by asking for the next one after a
 * second, and shows the image while pausing game time. Showing an ad stores its ids and link,
 * saves the next allowed show time and reports the impression; a click reports itself, opens the
 * link if allowed and closes. Closing restores time scale and destroys the object shortly after.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Net.Mail;
using System.Security.Cryptography.X509Certificates;
using UnityEngine.UI;

public class vg_interstitial : MonoBehaviour {

    public string BundleId;
    public int AdId;
    Texture2D bannerimg;
    public Image instImage;
    public GameObject instcanvas;
    string blink;
    string spotid;
    string adid;

	void Start () 
	{
        DontDestroyOnLoad(gameObject);
        DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        // Whole seconds since the Unix epoch, the same clock the saved timeout uses.
        int cur_time = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;


        // Landscape-left gets the wide reference resolution and image size; every other
        // orientation gets the tall pair.
        if (Screen.orientation == ScreenOrientation.LandscapeLeft)
        {
            instImage.rectTransform.sizeDelta = new Vector2((1.28f*768), (1.28f* 576)); 
            instcanvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1024, 768);
        }
        else
        {
            instImage.rectTransform.sizeDelta = new Vector2((1.28f * 576), (1.28f * 768));
            instcanvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(768, 1024);
        }
        
		instcanvas.SetActive(false);
        // GetInt returns 0 for missing keys, so the first run always takes the else branch, and an
        // unset timeout of 0 is passed on any later run.
        if (PlayerPrefs.GetInt("vginstsecondtime") == 1 && cur_time > PlayerPrefs.GetInt("vginstshowtimeout"))
        {
            StartCoroutine(loadbanner());
        }
        else
        {
            PlayerPrefs.SetInt("vginstsecondtime", 1);
            // installcheck ends by calling closenow, so the first run destroys this object without
            // showing an ad.
            StartCoroutine(installcheck());
        }
	}


    /// <summary>
    /// Counts a package as installed when the Android package manager returns a launch intent for
    /// it; an exception from that call is logged and counts as not installed.
    /// </summary>
    bool isAppInstalled(string bundleID)
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");

        Debug.Log(" ********LaunchOtherApp " + bundleID);

        AndroidJavaObject launchIntent = null;
        try
        {
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
        }
        catch (Exception ex)
        {
            Debug.Log("exception" + ex.Message);
        }
        if (launchIntent == null)
            return false;
        return true;
    }

    public void clicked()
    {
        print("click");
        StartCoroutine(makeclick());
    }

    public void closenow()
    {
        // Resets time scale at once, undoing the pause set when an ad is shown.
        Time.timeScale = 1;
        StartCoroutine(removenowdelay());
    }

    IEnumerator removenowdelay()
    {
        // WaitForSeconds uses scaled time, so this wait only ends because timeScale was set back
        // to 1 first.
        yield return new WaitForSeconds(0.05f);
        instcanvas.SetActive(false);
        Destroy(gameObject);
    }

    private IEnumerator makeclick()
    {
        // spotid and adid here are the strings saved from the shown ad's XML, not AdId.
        WWW www = new WWW("http://interstitials.example/loadbanner.php?clicked=1&spotid=" + spotid + "&adid=" + adid + "&bid=" + BundleId + "&deviceid=" + SystemInfo.deviceUniqueIdentifier);
        yield return www;
        if (IsWebOrStoreLink(blink))
            Application.OpenURL(blink);
        closenow();
    }

    // Only a web or store link from an ad is opened.
    internal static bool IsWebOrStoreLink(string url)
    {
        Uri link;
        // Requires an absolute address; relative or unparsable text fails TryCreate and returns
        // false.
        return Uri.TryCreate(url, UriKind.Absolute, out link) && (link.Scheme == "http" || link.Scheme == "https" || link.Scheme == "market");
    }

    private IEnumerator installcheck()
    {
        // On first run or for a zero reply, spotid and adid are still null and concatenate as
        // empty values.
        WWW www = new WWW("http://interstitials.example/loadbanner.php?installcheck=1&spotid=" + spotid + "&adid=" + adid + "&bid=" + BundleId + "&deviceid=" + SystemInfo.deviceUniqueIdentifier);
        yield return www;
        closenow();
    }

    private IEnumerator impressionok()
    {
        WWW www = new WWW("http://interstitials.example/loadbanner.php?impressieok=1&spotid=" + spotid + "&adid=" + adid + "&bid=" + BundleId + "&deviceid=" + SystemInfo.deviceUniqueIdentifier);
        yield return www;
    }

    /// <summary>
    /// start is sent as the load value and grows by one each time an installed app's ad is skipped.
    /// </summary>
    public IEnumerator loadbanner(int start=0)
    {
        WWW www = new WWW("http://interstitials.example/loadbanner.php?load="+start+"&spotid=" + AdId + "&bid=" + BundleId + "&deviceid=" + SystemInfo.deviceUniqueIdentifier);
        yield return www;
        XmlDocument doc = new XmlDocument();
        // A null resolver stops external entities and DTDs being fetched while parsing.
        doc.XmlResolver = null;
        // A parse failure leaves the document empty, so no banner node is found below and the ad
        // closes.
        try { doc.LoadXml(www.text); } catch (XmlException) { }
        // Selects only a root element named banner.
        XmlNodeList bannerinfo = doc.SelectNodes("banner");
        if (bannerinfo.Count == 0)
        { // no reply, or no banner in it
            closenow();
            yield break;
        }
        // Any other packed value is used as the package name checked against installed apps.
        if (bannerinfo[0].SelectSingleNode("packed").InnerText == "zero")
        { // no ads is spot
            StartCoroutine(installcheck());
        }
        else if (!isAppInstalled(bannerinfo[0].SelectSingleNode("packed").InnerText))
        {

            WWW wwwimg = new WWW(bannerinfo[0].SelectSingleNode("image").InnerText);
            bannerimg = new Texture2D(300, 250, TextureFormat.RGB24, false);
            yield return wwwimg;
            wwwimg.LoadImageIntoTexture(bannerimg);
            Sprite imagespr = Sprite.Create(bannerimg, new Rect(0, 0, bannerimg.width, bannerimg.height), new Vector2(0.5f, 0.5f));
            instImage.sprite = imagespr;
            instcanvas.SetActive(true);
            // The pause holds until closenow sets time scale back to 1.
            Time.timeScale = 0;
            spotid = bannerinfo[0].SelectSingleNode("spotid").InnerText;
            adid = bannerinfo[0].SelectSingleNode("adid").InnerText;
            blink = bannerinfo[0].SelectSingleNode("link").InnerText;

            DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            int cur_time = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;

            // showtimeout is in minutes, e.g. 30 adds 1800 seconds before a later start may load
            // another ad.
            PlayerPrefs.SetInt("vginstshowtimeout", cur_time + (int.Parse(bannerinfo[0].SelectSingleNode("showtimeout").InnerText) * 60));
            StartCoroutine(impressionok());
        }
        else
        {
            yield return new WaitForSeconds(1f);
            // Waits a second in real time, then requests the next ad with start raised by one.
            StartCoroutine(loadbanner(start + 1));
        }
    }
}
