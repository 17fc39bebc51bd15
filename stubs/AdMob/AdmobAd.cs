// Stand-in for the AdMob plug-in (AdmobAd, AdmobAdAgent): an ad service that serves an
// interstitial whenever an ad unit id was given. The answer to a load comes on the next frame,
// through the agent object, as the real service answers later; showing a loaded ad presents it
// and the player closes it at once.
using System;
using UnityEngine;

public class AdmobAdAgent : MonoBehaviour
{
    public static event Action OnReceiveAd;
    public static event Action<string> OnFailedToReceiveAd;
    public static event Action OnPresentScreen;
    public static event Action OnDismissScreen;
    public static event Action OnLeaveApplication;
    public static event Action OnReceiveAdInterstitial;
    public static event Action<string> OnFailedToReceiveAdInterstitial;
    public static event Action OnPresentScreenInterstitial;
    public static event Action OnDismissScreenInterstitial;
    public static event Action OnLeaveApplicationInterstitial;
    public static event Action OnAdShown;
    public static event Action OnAdHidden;

    // The first listener object is kept across scene loads; later copies are destroyed.
    public static void RetainGameObject(ref bool instanceFound, GameObject go)
    {
        if (instanceFound)
        {
            Destroy(go);
            return;
        }
        instanceFound = true;
        DontDestroyOnLoad(go);
    }

    private void AnswerInterstitial()
    {
        AdmobAd ad = AdmobAd.Instance();
        if (string.IsNullOrEmpty(ad.adUnitId))
        {
            if (OnFailedToReceiveAdInterstitial != null) OnFailedToReceiveAdInterstitial("No ad unit id");
            return;
        }
        ad.interstitialLoaded = true;
        if (OnReceiveAdInterstitial != null) OnReceiveAdInterstitial();
    }

    internal static void Present()
    {
        Console.WriteLine("AdMob: interstitial shown");
        if (OnPresentScreenInterstitial != null) OnPresentScreenInterstitial();
        if (OnAdShown != null) OnAdShown();
        if (OnDismissScreenInterstitial != null) OnDismissScreenInterstitial();
        if (OnAdHidden != null) OnAdHidden();
    }
}

public class AdmobAd
{
    private static AdmobAd instance;
    private AdmobAdAgent agent;
    internal string adUnitId;
    internal bool interstitialLoaded;

    public static AdmobAd Instance()
    {
        // The agent is kept across scene loads: without it, this is a new run with nothing loaded.
        if (instance == null || instance.agent == null) instance = new AdmobAd();
        if (instance.agent == null)
        {
            GameObject go = new GameObject("AdmobAdAgent");
            UnityEngine.Object.DontDestroyOnLoad(go);
            instance.agent = go.AddComponent<AdmobAdAgent>();
        }
        return instance;
    }

    public void Init(string adUnitId)
    {
        this.adUnitId = adUnitId;
    }

    public void LoadInterstitialAd(bool isHidden)
    {
        agent.Invoke("AnswerInterstitial", 0f);
    }

    public void ShowInterstitialAd()
    {
        if (!interstitialLoaded) return;
        interstitialLoaded = false;
        AdmobAdAgent.Present();
    }
}
