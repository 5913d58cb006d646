/*
 * Readies the ad plugin on Awake, initialising it and preloading an interstitial so that
 * ShowBanner can display it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AdMobBannerInterstitial : MonoBehaviour
{

    /// <summary>
    /// Joins the active scene's name and this object's name with an underscore; scene Menu and
    /// object Ad give Menu_Ad.
    /// </summary>
    public string sceneBannerId { get { return SceneManager.GetActiveScene().name + "_" + gameObject.name; } }


    void Awake()
    {
        if (!GoogleMobileAd.IsInited)
            GoogleMobileAd.Init();

        if (!GoogleMobileAd.IsInterstitialReady)
            GoogleMobileAd.LoadInterstitialAd();

    } // Awake

    void Start() { } //Start

    public void ShowBanner()
    {

        GoogleMobileAd.StartInterstitialAd();
    }




} // AdMobBannerInterstitial
