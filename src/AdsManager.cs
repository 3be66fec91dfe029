/*
 * Wraps Unity Ads rewarded videos and Google Mobile Ads interstitials, and stores ad-interval
 * settings in PlayerPrefs. Start initializes Unity Ads only on supported platforms.
 * startVideoChecking polls until a video is ready and then posts OnVideoUpdated.
 * prepareInterstitial creates and loads the ad that showInterstitial shows, and a new one is
 * loaded after each show. A finished rewarded video adds 25 coins to the saved balance and posts
 * notifications so listeners can refresh.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;
using UnityEngine.UI;


public class AdsManager : MonoBehaviour
{
   
    /// <summary>
    /// Created by prepareInterstitial and replaced with a newly loading ad after each show.
    /// </summary>
    InterstitialAd interstitial;
    /// <summary>
    /// Placement id used by every readiness check and every show of the rewarded video.
    /// </summary>
    string zoneId = "rewardedVideo";

    void Start()
    {
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        }
    }

    public void startVideoChecking()
    {
        StartCoroutine("checkingAds");
    }

    public void stopVideoChecking()
    {
        StopCoroutine("checkingAds");
    }

    /// <summary>
    /// Checks every half second until a rewarded video is ready, then posts OnVideoUpdated once and
    /// ends. It restarts by name, so that stopVideoChecking stops it.
    /// </summary>
    IEnumerator checkingAds()
    {
        if (videoAvailable())
        {
            NotificationCenter.DefaultCenter.PostNotification(this, "OnVideoUpdated");
            // No new coroutine is started on this path, so polling stops after this single
            // notification.
            yield return null;
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            StartCoroutine("checkingAds");
        }
    }
    public void prepareInterstitial()
    {
        string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
        // Each call makes a new ad object, and loading starts at once.
        interstitial = new InterstitialAd(adUnitId);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }
    public void showInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            // Starts loading the next ad right after showing, so a later call can find one loaded.
            prepareInterstitial();
        }
    }
    public void prepareVideo()
    {
    }
    public void showVideo()
    {
        // Does nothing when no video is ready; videoAvailable runs the same check.
        if (Advertisement.IsReady(zoneId))
        { 
            ShowOptions opts = new ShowOptions();
            opts.resultCallback = HandleVideoResult;
            Advertisement.Show(zoneId, opts);
        }
    }

    void HandleVideoResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                // The sound setting defaults to 1 (enabled); only then are music and sound set
                // back to full volume after the video.
                if (PlayerPrefs.GetInt("soundEnabled",1)==1)
                {
                    SoundManager.instance.setMusicVolume(1);
                    SoundManager.instance.setSoundVolume(1);
                }
                // Example: with no saved balance the default 150 plus 25 stores 175.
                int coinsCount = PlayerPrefs.GetInt("coins", 150);
                coinsCount += 25;
                PlayerPrefs.SetInt("coins", coinsCount);
                PlayerPrefs.Save();
                NotificationCenter.DefaultCenter.PostNotification(this, "OnCoinsUpdated");
                NotificationCenter.DefaultCenter.PostNotification(this, "OnVideoUpdated");
                NotificationCenter.DefaultCenter.PostNotification(this, "OnCoinsAnimation");
                prepareVideo();
                break;
            // Skipped and failed views grant no coins and post no notifications.
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }

    public bool videoAvailable()
    {
        return Advertisement.IsReady(zoneId);
    }

    /// <summary>
    /// Each setter saves at once, so the value is kept even if the app quits.
    /// </summary>
    public void setWrongAnswerInterval(int interval)
    {
        PlayerPrefs.SetInt("wrongInterval", interval);
        PlayerPrefs.Save();
    }

    public int getWonInterval()
    {
        return PlayerPrefs.GetInt("wonInterval", 3);
    }

    public void setWonInterval(int interval)
    {
        PlayerPrefs.SetInt("wonInterval", interval);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Defaults to 5 when never set; getWonInterval defaults to 3.
    /// </summary>
    public int getWrongAnswerInterval()
    {
        return PlayerPrefs.GetInt("wrongInterval", 5);
    }
}
