// Stand-in for the AdMob plugin: no ad service and no network. Each ad shown is written to the console
// ("admob: ...") and counted, so that a run or a test can see it.
namespace admob
{
    public enum AdSize
    {
        Banner
    }

    public enum AdPosition
    {
        BOTTOM_CENTER
    }

    public class Admob
    {
        static Admob instance;
        string bannerUnit;
        string interstitialUnit;
        bool interstitialReady;
        public int bannersShown;
        public int interstitialsShown;

        public static Admob Instance()
        {
            if (instance == null)
            {
                instance = new Admob();
            }
            return instance;
        }

        public void initAdmob(string bannerID, string videoID)
        {
            bannerUnit = bannerID;
            interstitialUnit = videoID;
        }

        public void setTesting(bool testing)
        {
        }

        public void loadInterstitial()
        {
            interstitialReady = true;
        }

        public bool isInterstitialReady()
        {
            return interstitialReady;
        }

        public void showInterstitial()
        {
            if (interstitialReady)
            {
                interstitialReady = false;
                interstitialsShown++;
                System.Console.WriteLine("admob: interstitial " + interstitialUnit);
            }
        }

        public void showBannerRelative(AdSize size, AdPosition position, int marginY, string instanceName)
        {
            bannersShown++;
            System.Console.WriteLine("admob: banner " + bannerUnit + " " + instanceName + " " + size + " " + position + " " + marginY);
        }
    }
}
