/*
 * Keeps one shop interstitial ad loaded: Awake publishes the static instance, Start requests the
 * first ad, showing happens only once an ad has loaded, and each close both requests a replacement
 * and grants the shop's dollar reward.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class GoogleServices : MonoBehaviour
{
	public string shopAdUnitId;

	public static GoogleServices _instance = null;

	private InterstitialAd shopAd;

	public static GoogleServices Plugin
	{
		get
		{
			if (_instance == null) Debug.LogError("[GoogleServices] No instance!");
			return _instance;
		}
	}

	private void Awake() { _instance = this; }

	private void Start()
	{
		RequestShopAd();
	}

	// An interstitial is shown once, so each close asks for the next one.
	private void RequestShopAd()
	{
		shopAd = new InterstitialAd(shopAdUnitId);
		shopAd.OnAdClosed += OnShopAdClosed;
		shopAd.LoadAd(new AdRequest.Builder().Build());
	}

	public void ShowInterstitialShopAd()
	{
		// Does nothing when no ad has loaded yet.
		if (shopAd.IsLoaded())
			shopAd.Show();
	}

	private void OnShopAdClosed(object sender, EventArgs args)
	{
		RequestShopAd();
		FindObjectOfType<Shop>().GetDollarReward();
	}
}
