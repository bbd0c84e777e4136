/*
 * Static front end over several ad networks. init runs once, starts Unity Ads and UM_AdManager and
 * keeps a Chartboost interstitial cached, re-caching after initialization and after each
 * dismissal. Banners go through one stored UM_AdManager id, and every call checks that the banner
 * exists and is loaded before acting. All interstitial methods share one 120-second cooldown, so
 * showing any of them blocks all of them; rewarded video bypasses it.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using ChartboostSDK;
using System;

namespace TelroTro
{
    public class AdsController
    {

        /// <summary>
        /// Guards init so the networks start once and the Chartboost handlers are attached only
        /// once.
        /// </summary>
        static bool inited;
        static bool interstitialReady;
        static GoogleMobileAdBanner banner;

        /// <summary>
        /// Time of the last interstitial attempt, shared by every show method.
        /// </summary>
        static float cooldownTimer;
    	/// <summary>
    	/// -1 until prepareBanner has created a banner.
    	/// </summary>
    	static int bID=-1;
        static string AdColonyZone;

        public static void init(string appKey)
        {

            if(inited) return;
            UM_AdManager.Init();

            Advertisement.Initialize(appKey);
            Chartboost.didInitialize += CBInit;
            Chartboost.didDismissInterstitial += ChartBoostDismissed;
            CacheChartboost();

            // Backdates the timer by the full cooldown so the first interstitial may show at once.
            cooldownTimer = Time.time - 120;
            inited = true;
        }

        private static void ChartBoostDismissed(CBLocation location)
        {
            // Caches the next Chartboost interstitial after a delay once the current one is
            // closed.
            GoUtil.Delay(CacheChartboost, 2, true);
        }

        private static void CBInit(bool success)
        {
            CacheChartboost();
        }

        static void CacheChartboost()
        {
            Chartboost.cacheInterstitial(CBLocation.Default);
        }

        public static void prepareBanner(bool showOnLoad = true, int x = 0, int y = 0)
        {
    		// Calling again creates another banner and only the newest id is kept.
    		bID=UM_AdManager.CreateAdBanner(TextAnchor.UpperCenter);
    		
        }
        static void OnBannerLoaded(GoogleMobileAdBanner b)
        {
            
        }
        public static void showBanner()
        {
    		// Shows only a created, loaded banner that is not already on screen.
    		if(bID==-1||!UM_AdManager.IsBannerLoaded(bID)||UM_AdManager.IsBannerOnScreen(bID))
    			return;
    			UM_AdManager.ShowBanner(bID);
        }

        public static void hideBanner()
        {
    		if(bID==-1||!UM_AdManager.IsBannerLoaded(bID)||!UM_AdManager.IsBannerOnScreen(bID))
    			return;
    			UM_AdManager.HideBanner(bID);
        }

        public static void refreshBanner()
        {
    		if(bID==-1||!UM_AdManager.IsBannerLoaded(bID))
    			return;
    		// Brings a hidden banner back on screen before refreshing it.
    		if(!UM_AdManager.IsBannerOnScreen(bID))
    			UM_AdManager.ShowBanner(bID);
    		UM_AdManager.RefreshBanner(bID);
        }

        public static void showAdmob()
        {
            if (Time.time - cooldownTimer < 120)
            {
                return;
            }
            // The timer resets before the ad call, so an attempt that shows nothing still starts
            // the 120-second wait.
            cooldownTimer = Time.time;
            UM_AdManager.StartInterstitialAd();
        }
        public static void showApplovin()
        {
               
            if (Time.time - cooldownTimer < 120)
            {
                return;
            }
            cooldownTimer = Time.time;
            AppLovin.ShowInterstitial();
        }
        public static void showChartboost()
        {
            if (Time.time - cooldownTimer < 120)
            {
                return;
            }
            cooldownTimer = Time.time;
            if (Chartboost.hasInterstitial(CBLocation.Default))
            {
                Chartboost.showInterstitial(CBLocation.Default);
            }
            else
            {
                // With nothing cached, a cache is requested and the show is tried right away.
                CacheChartboost();
                Chartboost.showInterstitial(CBLocation.Default);
            }
        }

        public static void showInterstitial()
        {
            if (Time.time - cooldownTimer < 120)
            {
                return;
            }
            cooldownTimer = Time.time;
            // Random.value lies in [0, 1], so about half of the calls go to Chartboost and the
            // rest to UM_AdManager.
            if (UnityEngine.Random.value > 0.5f)
            {
                if (Chartboost.hasInterstitial(CBLocation.Default))
                {
                    Chartboost.showInterstitial(CBLocation.Default);
                }
                else
                {
                    CacheChartboost();
                    Chartboost.showInterstitial(CBLocation.Default);
                }
            }
            else
            {
                UM_AdManager.StartInterstitialAd();
            }
            return;
        }

        public static void showRewardedAd()
        {
            ShowOptions so = new ShowOptions();
            // The id joins GameID and IMEI with a '.'; this call checks no cooldown.
            so.gamerSid = ElbeTix.GameServer.GameID + '.' + ElbeTix.GameServer.IMEI;
            Advertisement.Show("rewardedVideoZone", so);
        }
    }
}
