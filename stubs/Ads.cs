// Stand-in for Google's mobile ads plugin (GoogleMobileAds.Api). There is no ad network: a rewarded video
// counts as watched to its end, raising OnAdRewarded and OnAdClosed on the next frame; an interstitial
// only prints that it was shown.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
    }

    public class RewardBasedVideoAd
    {
        internal static RewardBasedVideoAd instance;

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (instance == null)
                    instance = new RewardBasedVideoAd();
                return instance;
            }
        }

        public void Show()
        {
            Console.WriteLine("ad: rewarded video shown");
            Engine.NextFrame(Watched);
        }

        void Watched()
        {
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class InterstitialAd
    {
        public InterstitialAd(string adUnitId)
        {
        }

        public void Show()
        {
            Console.WriteLine("ad: interstitial shown");
        }
    }
}
