/*
 * Counts interstitial requests and shows an interstitial only on every Nth counted request, where
 * N is read from a localized config value. While the ad is up a loading screen covers the game;
 * the ad-completed callback hides it and then raises OnInterstitialClose. The completion handler
 * is hooked lazily, so the close event can only fire after ShowInterstitial_Or_Not has run at
 * least once.
 */
using UnityEngine;
using EasyMobile;

public class Admob
{
    public static event OnInterstitialCloseDelegate OnInterstitialClose;
    public delegate void OnInterstitialCloseDelegate();

    static int interstitial_interval
    {
        get
        {
            return Loc.GetInt("config__interstitial_interval");
        }
    }

    /// <summary>
    /// Only requests where ads are not removed and an interstitial is ready are counted, so skipped
    /// requests don't advance the cycle.
    /// </summary>
    static int interstitial_request_count = 0;
    static bool init_ok = false;

    static void Init_Or_Not()
    {
        if (init_ok == false)
        {
            AdManager.InterstitialAdCompleted += InterstitialCloseHandler;
            init_ok = true;
        }
    }

    public static void ShowBanner()
    {
        AdManager.ShowBannerAd(BannerAdPosition.Top);
    }

    public static bool CanNextInterstitialShow()
    {
        // Predicts whether the next counted request lands on the interval; e.g. interval 3 and
        // count 2 gives (2 + 1) % 3 == 0, so true.
        return (interstitial_request_count + 1) % interstitial_interval == 0;
    }

    public static void ShowInterstitial_Or_Not()
    {
        Init_Or_Not();

        if (AdManager.IsAdRemoved() == false && AdManager.IsInterstitialAdReady())
        {
            interstitial_request_count++;
            Debug.Log("#admob# interstitial_request_count=" + interstitial_request_count + "/" + interstitial_interval);
            // With interval 3, counted requests 3, 6 and 9 show an ad, and the others only log.
            if (interstitial_request_count % interstitial_interval == 0)
            {
                LoadingScreen.Show();
                AdManager.ShowInterstitialAd();
            }
        } else
        {
            Debug.Log("#admob# insterstitial sorry....");
        }
    }

    static void InterstitialCloseHandler(InterstitialAdNetwork network, AdLocation ad_location)
    {
        Debug.Log("#admob# Insterstitial Completed. network: " + network.ToString() + ", ad_location :" + ad_location.ToString());
        LoadingScreen.Hide();

        if( OnInterstitialClose != null )
        {
            OnInterstitialClose();
        }
    }
}
