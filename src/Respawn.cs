/*
 * Continue offer after losing: the player either pays coins or watches a rewarded ad to trigger
 * GameManager.ContrinueGame, and each continue increments sessionRespawn. The coin price is
 * sessionRespawnCounter times 10, and the button is enabled each frame only while money covers it.
 * Declining hides this window and opens EndGame on the next frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SYSAZA;


public class Respawn : SYSAZA.UI.WindowControl
{
    public GameObject txtRespawnCoinValue;
    public Button buttonRespawnCoin;

    private GoogleMobileAds.Api.RewardBasedVideoAd getReward;


    public override void Initialization(SYSAZA.UI.WindowManager _windowManager)
    {
        base.Initialization(_windowManager);

        // The price text is set once at initialization, while the button check recomputes the
        // price every frame.
        SetString(txtRespawnCoinValue, CostRespawn().ToString());
    }

    public void Update()
    {
        CoreUpdate();

        RespawnCoinControl();
    }

    void RespawnCoinControl()
    {
        if (Globals.Instance.coreProfile.money >= CostRespawn())
        {
            buttonRespawnCoin.interactable = true;
        }
        else
        {
            buttonRespawnCoin.interactable = false;
        }
    }

    public void RespawnCoin()
    {
        GameManager.Instance.ContrinueGame();
        // Money is deducted after the continue call, using CostRespawn at that moment. For
        // example, a counter of 2 costs 20.
        Globals.Instance.coreProfile.money -= CostRespawn();

        GameManager.Instance.sessionRespawn++;
    }

    int CostRespawn()
    {
        return GameManager.Instance.sessionRespawnCounter * 10;
    }

    public void RespawnReward()
    {
        if (!Globals.Instance.coreProfile.adblock)
        {
            // A non-null getReward blocks repeat requests. Nothing here resets it, so only one ad
            // is requested per window instance.
            if (getReward != null)
                return;

            getReward = Core.Instance.CoreAdMob.CellRewardAdv();
            getReward.OnAdRewarded += ComplateReward;
            getReward.OnAdClosed += OnClose;
            Core.Instance.DialogApp.CellWindow(TTypeWindow.Ads, false);
        }
        else
        {
            Activate();
        }
    }

    void Activate()
    {
     
        GameManager.Instance.ContrinueGame();

       
        GameManager.Instance.sessionRespawn++;
    }


    public void CloseRespawn()
    {
        StartCoroutine(DelayClose());
    }

    IEnumerator DelayClose()
    {
        ShowState(false);
        // EndGame opens one frame after this window is hidden.
        yield return null;
        Core.Instance.DialogApp.CellWindow(TTypeWindow.EndGame, false);
    }

    void OnClose(object sender, System.EventArgs e)
    {
        getReward.OnAdRewarded -= ComplateReward;
        getReward.OnAdClosed -= OnClose;
        Destroy(Core.Instance.DialogApp.GetWindow(TTypeWindow.Ads).gameObject);
    }

    void ComplateReward(object sender, GoogleMobileAds.Api.Reward e)
    {
        GameManager.Instance.ContrinueGame();

        getReward.OnAdRewarded -= ComplateReward;
        getReward.OnAdClosed -= OnClose;
        GameManager.Instance.sessionRespawn++;
        Destroy(Core.Instance.DialogApp.GetWindow(TTypeWindow.Ads).gameObject);
    }
    
}
