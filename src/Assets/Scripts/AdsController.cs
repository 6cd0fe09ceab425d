/*
 * Keeps one ad component alive across scene loads and starts the ad plugin with the banner and
 * interstitial IDs. It shows a bottom banner each time a countdown runs out. On request it shows a
 * loaded interstitial and starts loading the next one.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using admob;

public class AdsController : MonoBehaviour
{
    [Header("Ads")]
    public string BannerID;
    public string VideoID;
    public float timetoShowBanner;
    public float timetoUpdateBanner;

    float timerToVideo = 1.0f;
    bool doOnce_showvideo = true;


    private void Awake()
    {
        DontDestroyOnLoad(this);
    }
    // Use this for initialization
    void Start()
    {
        Admob.Instance().initAdmob(BannerID, VideoID);
        Admob.Instance().setTesting(false);
        Admob.Instance().loadInterstitial();
    }

    // Update is called once per frame
    void Update()
    {

        timetoShowBanner -= Time.deltaTime;
        if (timetoShowBanner <= 0f)
        {
            ShowBanner();
            // The first banner waits timetoShowBanner seconds, and later ones repeat every
            // timetoUpdateBanner seconds.
            timetoShowBanner = timetoUpdateBanner;
        }

    }

    void ShowBanner()
    {
        Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.BOTTOM_CENTER, 5, "defaultBanner");
    }

    public void ShowVideo()
    {
        if (Admob.Instance().isInterstitialReady())
        {
            Admob.Instance().showInterstitial();
            Admob.Instance().loadInterstitial();
        }
    }

}
