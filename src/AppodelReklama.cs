/*
 * Initializes Appodeal in Awake, then in Start stores a flag of 1 in PlayerPrefs for each
 * configured car, bike and helicopter number, and loads scene index 1 after a 4.5 second wait. The
 * two static methods show an ad only when one of the requested type is already loaded, so they
 * depend on Awake having initialized Appodeal first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
public class AppodelReklama : MonoBehaviour
{
    /// <summary>
    /// Each type constant is a separate bit, so Awake combines them with OR into one mask for
    /// initialize.
    /// </summary>
    private const int InterstitialAd = 1;
    private const int SkippableVideoAd = 2;
    private const int RewardedVideoAd = 128;

    private string appKey = "YOUR_APPODEAL_APP_KEY";
    public int[] CarCount = new int[] { 1, 2, 3, 5, 7, 13 };
    public int[] bikeCount;
    public int[] HeliCount;
    public int[] tankCount;

    private void Awake()
    {
        Appodeal.confirm(SkippableVideoAd);
        Appodeal.initialize(appKey, InterstitialAd | SkippableVideoAd | RewardedVideoAd);

        Application.targetFrameRate = 45;
    }

    void Start()
    {
        // Each key joins a prefix and a number, so the default CarCount sets Car1, Car2, Car3,
        // Car5, Car7 and Car13 to 1.
        for (int i = 0; i < CarCount.Length; i++)
        {
            PlayerPrefs.SetInt("Car" + CarCount[i], 1);
        }
        for (int i = 0; i < bikeCount.Length; i++)
        {
            PlayerPrefs.SetInt("Bike" + bikeCount[i], 1);
        }
        for (int i = 0; i < HeliCount.Length; i++)
        {
            PlayerPrefs.SetInt("Helicopter" + HeliCount[i], 1);
        }
        PlayerPrefs.SetInt("Player", 1);
        StopCoroutine(LoadMenu());
        StartCoroutine(LoadMenu());
    }
    IEnumerator LoadMenu()
    {
        // WaitForSeconds uses scaled time, so a timeScale of 0 would stall the load.
        yield return new WaitForSeconds(4.5f);
        Application.LoadLevel(1);
    }
    static public void showInterstetial10()
    {
        Debug.Log("ReklamaShow");
        // Range's int upper bound is exclusive, so rndReklama runs 1 to 99. Values 1 to 9 (about 9%) try
        // the skippable video and the rest try the interstitial. If the chosen type isn't loaded,
        // nothing is shown and the other type isn't tried.
        int rndReklama = Random.Range(1, 100);
        if (rndReklama < 10)
        {
            if (Appodeal.isLoaded(SkippableVideoAd))
            {
                Appodeal.show(SkippableVideoAd);
            }
        }
        else
        {
            if (Appodeal.isLoaded(InterstitialAd))
            {
                Appodeal.show(InterstitialAd);
            }
        }
    }
    /// <summary>
    /// Shows only the rewarded video type, and does nothing if none is loaded.
    /// </summary>
    static public void showInterstetial()
    {
        if (Appodeal.isLoaded(RewardedVideoAd))
        {
            Appodeal.show(RewardedVideoAd);
        }
    }
}
