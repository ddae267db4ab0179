using GoogleMobileAds.Api;
using UnityEngine;

namespace SYSAZA
{
    public class CoreAdMob : MonoBehaviour
    {
        public string idInterstitial;

        /// <summary>
        /// Shows the rewarded video; the caller hooks its events.
        /// </summary>
        public RewardBasedVideoAd CellRewardAdv()
        {
            RewardBasedVideoAd rewardAd = RewardBasedVideoAd.Instance;
            rewardAd.Show();
            return rewardAd;
        }

        public void CellVideoAdv()
        {
            new InterstitialAd(idInterstitial).Show();
        }
    }
}
