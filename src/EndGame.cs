/*
 * End-of-run window. On Start it shows the session's stage, hits and earned money, and offers a
 * double bonus only when at least 3 money was earned. Home ends the game through GameManager.
 * Restart plays a reload animation and sound before calling GameManager.Play. The double bonus
 * adds sessionMoney to the profile a second time, either after a rewarded ad or at once with
 * adblock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SYSAZA;
using SYSAZA.UI;
using SYSAZA.Audio;
using GoogleMobileAds.Api;


public class EndGame : WindowControl
{
    public GameObject txtStageRecord;
    public GameObject txtHitRecord;
    public GameObject txtMoney;
    public GameObject buttonDoubleBonus;

    private RewardBasedVideoAd getReward;

    void Start()
    {
        SetString(txtStageRecord, GameManager.Instance.sessionStage.ToString());
        SetString(txtHitRecord, GameManager.Instance.sessionHit.ToString());
        SetString(txtMoney, "+" + GameManager.Instance.sessionMoney.ToString());

        // For example, a sessionMoney of 2 hides the bonus button, while 3 shows it.
        if (GameManager.Instance.sessionMoney >= 3) {
        buttonDoubleBonus.SetActive(true);
        }
        else {
            buttonDoubleBonus.SetActive(false);
        }

        Core.Instance.CoreAudio.PlayOneShot(CoreAudio.DataSound.TType.EndGame);
    }

    public void Home()
    {
        GameManager.Instance.End();
        ShowState(false);
    }

    public void Restart()
    {
        StartCoroutine(DelayRestart());
    }
    /// <summary>
    /// Waits 0.2 s after triggering the circle's Reload and setting Enable to false on this
    /// window's animator, then plays the switch sound. After 1 s more, play restarts.
    /// </summary>
    IEnumerator DelayRestart()
    {
        KnifeControl.Instance.circleAnimator.SetTrigger("Reload");
        GetComponent<Animator>().SetBool("Enable", false);
        yield return new WaitForSeconds(0.2f);
        Core.Instance.CoreAudio.PlayOneShot(CoreAudio.DataSound.TType.Switch);
        yield return new WaitForSeconds(1f);
        GameManager.Instance.Play();

    }

    public void CellDoubleBonus()
    {

        if (!Globals.Instance.coreProfile.adblock)
        {
            // Once getReward is set, further taps return early. This class never clears it, so at
            // most one ad is requested per window instance.
            if (getReward != null)
                return;
            getReward = Core.Instance.CoreAdMob.CellRewardAdv();
            getReward.OnAdRewarded += OnActivateBonus;
            getReward.OnAdClosed += OnClose;
            // The button is hidden when the ad is requested, not when the reward arrives.
            buttonDoubleBonus.SetActive(false);
            Core.Instance.DialogApp.CellWindow(WindowControl.TTypeWindow.Ads, false);
        }
        else
        {
            Activate();
        }
    }

    void OnClose(object sender, System.EventArgs e)
    {
        getReward.OnAdRewarded -= OnActivateBonus;
        getReward.OnAdClosed -= OnClose;
        Destroy(Core.Instance.DialogApp.GetWindow(WindowControl.TTypeWindow.Ads).gameObject);
    }

    private void OnActivateBonus(object sender, Reward e)
    {
        // Adds the session's money a second time. Both this handler and OnClose detach both
        // handlers and destroy the Ads window.
        Globals.Instance.coreProfile.money += GameManager.Instance.sessionMoney;

        getReward.OnAdRewarded -= OnActivateBonus;
        getReward.OnAdClosed -= OnClose;

        Destroy(Core.Instance.DialogApp.GetWindow(WindowControl.TTypeWindow.Ads).gameObject);
    }

    void Activate()
    {
        Globals.Instance.coreProfile.money += GameManager.Instance.sessionMoney;
        buttonDoubleBonus.SetActive(false);
    }

    public override void Close()
    {
        base.Close();
    
    }

    public override void Open()
    {
        base.Open();
    
    }
}
