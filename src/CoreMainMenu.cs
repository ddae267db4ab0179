/*
 * Drives the main menu: it shows money, toggles sound, adds store purchases to the saved profile,
 * and runs two timed rewards kept in timer slots of Globals.Instance.coreWorldTime. Slot 0 holds
 * the double bonus and slot 1 the free knife cooldown. Each is started after a rewarded ad, or
 * directly when the profile has adblock set. CoreUpdate refreshes the money text and polls both
 * slots. DoubleBonusControl sets premium while slot 0 has time and clears it when the bonus ends.
 * Opening shop or bank switches GameManager to Show mode, and closing them switches it back to
 * Menu.
 */
using UnityEngine;
using SYSAZA;
using SYSAZA.UI;
using SYSAZA.Utility;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using GoogleMobileAds.Api;
using SYSAZA.Audio;
public class CoreMainMenu : WindowManager
{
    /// <summary>
    /// Assigned in Start after Initialization has run, so it stays null until this menu's Start
    /// executes.
    /// </summary>
    public static CoreMainMenu Instance;

    public GameObject txtMoney;
    public Image soundRend;
    public Sprite soundOn;
    public Sprite soundOff;


    [Header("Double Bonus")]
    public bool activateDoubleBonus;
    public int timerDoubleBonus;
    public GameObject parentEffectActiveDB;
    public TextMeshProUGUI txtTimerBoudleBonus;

    public Button buttonBank;
    public Image iconBank;

    [Header("Free Knife")]
    public TextMeshProUGUI txtTimerFreeKnife;

    /// <summary>
    /// A single field shared by the double bonus and free knife flows. Each flow's handlers detach
    /// themselves on reward or on close.
    /// </summary>
    private RewardBasedVideoAd getReward;


    void Start()
    {
        Initialization();
        Invoke("StartSound", 0.16f);
        Invoke("StartSound", 0.22f);
        
        Instance = this;
        if (Globals.Instance.coreProfile.sound)
        {
            soundRend.sprite = soundOn;
        }
        else
        {
            soundRend.sprite = soundOff;
        }

        PurchaseManager.OnPurchaseNonConsumable += PurchaseManager_OnPurchaseNonConsumable;
        PurchaseManager.OnPurchaseConsumable += PurchaseManager_OnPurchaseConsumable;
    }

   void StartSound()
    {
        Core.Instance.CoreAudio.PlayOneShot(CoreAudio.DataSound.TType.SwitchWindow);
    }

    private void PurchaseManager_OnPurchaseNonConsumable(PurchaseEventArgs args)
    {
       // Only the product id adblock is handled here. The flag it sets makes the ad-gated rewards
       // below skip the ad and grant the reward directly.
       if (args.purchasedProduct.definition.id == "adblock")
        {
            Globals.Instance.coreProfile.adblock = true;
            Globals.Instance.Save();
            Core.Instance.CoreAudio.PlayOneShot(CoreAudio.DataSound.TType.Buy);
            
        }
    }
    private void PurchaseManager_OnPurchaseConsumable(PurchaseEventArgs args)
    {
        // Product ids add_money_0 to add_money_5 map to the same index in Database.listBank. For
        // example, add_money_3 adds listBank[3] to money, and the profile is then saved.
        int id = 0;
        switch (args.purchasedProduct.definition.id)
        {
            case "add_money_0":
                id = 0;
                break;
            case "add_money_1":
                id = 1;
                break;
            case "add_money_2":
                id = 2;
                break;
            case "add_money_3":
                id = 3;
                break;
            case "add_money_4":
                id = 4;
                break;
            case "add_money_5":
                id = 5;
                break;
        }
        Globals.Instance.coreProfile.money += Database.Instance.listBank[id];
        Globals.Instance.Save();
        Core.Instance.CoreAudio.PlayOneShot(CoreAudio.DataSound.TType.Buy);

    }

    public void CellDoubleBonus()
    {
        // Ignored while the bonus is already running, as tracked by DoubleBonusControl.
        if (activateDoubleBonus)
            return;

        if (!Globals.Instance.coreProfile.adblock)
        {
            // Handlers are attached before the Ads window opens. Whichever of reward or close
            // fires first detaches both handlers and destroys the Ads window.
            getReward = Core.Instance.CoreAdMob.CellRewardAdv();
            getReward.OnAdRewarded += OnActiveteDoubleBonus;
            getReward.OnAdClosed += OnClose;
            Core.Instance.DialogApp.CellWindow(WindowControl.TTypeWindow.Ads, false);
        }
        else
        {
            // With adblock the bonus starts at once, using the same timer and premium steps as the
            // ad reward but without touching the Ads window.
            Activate();
        }
    }

    /// <summary>
    /// Closing without a reward removes both handlers from the shared ad object.
    /// </summary>
    void OnClose(object sender, System.EventArgs e)
    {
        getReward.OnAdRewarded -= OnActiveteDoubleBonus;
        getReward.OnAdClosed -= OnClose;
        Destroy(Core.Instance.DialogApp.GetWindow(WindowControl.TTypeWindow.Ads).gameObject);
    }

    private void OnActiveteDoubleBonus(object sender, Reward e)
    {
        // Restarts slot 0 with timerDoubleBonus and marks it running. Premium is set now, and
        // DoubleBonusControl updates it on later ticks.
        Globals.Instance.coreWorldTime.RefreshTimer(0, timerDoubleBonus);
        Globals.Instance.coreWorldTime.listDataTime[0].start = true;
        Globals.Instance.coreProfile.premium = true;

        getReward.OnAdRewarded -= OnActiveteDoubleBonus;
        getReward.OnAdClosed -= OnClose;

        Destroy(Core.Instance.DialogApp.GetWindow(WindowControl.TTypeWindow.Ads).gameObject);
        Globals.Instance.Save();
    }

    void Activate()
    {
        Globals.Instance.coreWorldTime.RefreshTimer(0, timerDoubleBonus);
        Globals.Instance.coreWorldTime.listDataTime[0].start = true;
        Globals.Instance.coreProfile.premium = true;
        Globals.Instance.Save();
    }

    /// <summary>
    /// Runs on each CoreUpdate. While slot 0 has time, it shows the remaining time and forces
    /// premium on. Once the time reaches zero, it clears premium and saves, but only on the
    /// transition, because activateDoubleBonus guards the save.
    /// </summary>
    void DoubleBonusControl()
    {
        // The whole time left is tested; premium ends with the bonus.
        if (Globals.Instance.coreWorldTime.listDataTime[0].result.TotalSeconds <= 0)
        {
            txtTimerBoudleBonus.enabled = false;

            if (activateDoubleBonus)
            {
                activateDoubleBonus = false;
                Globals.Instance.coreProfile.premium = false;
                Globals.Instance.Save();
            }
        }
        else
        {
            txtTimerBoudleBonus.enabled = true;
            
            Globals.Instance.coreProfile.premium = true;

            // The Minutes and Seconds parts are joined into one second count for SetTimeString.
            // For example, 3 min 20 s gives 3*60+20 = 200.
            int minuts = Globals.Instance.coreWorldTime.listDataTime[0].result.Minutes * 60;
            SetTimeString(txtTimerBoudleBonus.gameObject, minuts + Globals.Instance.coreWorldTime.listDataTime[0].result.Seconds);
            activateDoubleBonus = true;
        }

        // The effect rotates every tick at 50 degrees per second around the z axis. It is shown or
        // hidden only when its active state differs from the flag.
        parentEffectActiveDB.transform.Rotate(Vector3.forward * 50 * Time.deltaTime);

        if (parentEffectActiveDB.activeSelf != activateDoubleBonus)
        {
            parentEffectActiveDB.SetActive(activateDoubleBonus);
        }
    }

    /// <summary>
    /// Timer slot 1 is the free knife cooldown; a request is ignored while any time is left.
    /// </summary>
    public void CellFreeKnife()
    {
        if (Globals.Instance.coreWorldTime.listDataTime[1].result.TotalSeconds > 0)
            return;
        
        if (!Globals.Instance.coreProfile.adblock)
        {
            getReward = Core.Instance.CoreAdMob.CellRewardAdv();
            getReward.OnAdRewarded += OnActiveteFreeKnife;
            getReward.OnAdClosed += OnCloseFreeKnife;
            Core.Instance.DialogApp.CellWindow(WindowControl.TTypeWindow.Ads, false);
        }
        else
        {
            ActivateFreeKnife();
        }
    }

    void OnCloseFreeKnife(object sender, System.EventArgs e)
    {
        getReward.OnAdRewarded -= OnActiveteFreeKnife;
        getReward.OnAdClosed -= OnCloseFreeKnife;
        Destroy(Core.Instance.DialogApp.GetWindow(WindowControl.TTypeWindow.Ads).gameObject);
    }

    private void OnActiveteFreeKnife(object sender, Reward e)
    {
        // Starts the cooldown by passing 86400 for slot 1 and marks it running, which blocks
        // CellFreeKnife until the slot counts down.
        Globals.Instance.coreWorldTime.RefreshTimer(1, 86400);
        Globals.Instance.coreWorldTime.listDataTime[1].start = true;

        getReward.OnAdRewarded -= OnActiveteFreeKnife;
        getReward.OnAdClosed -= OnCloseFreeKnife;

        Destroy(Core.Instance.DialogApp.GetWindow(WindowControl.TTypeWindow.Ads).gameObject);
    }

    void ActivateFreeKnife()
    {
        Globals.Instance.coreWorldTime.RefreshTimer(1, 86400);
        Globals.Instance.coreWorldTime.listDataTime[1].start = true;
        Globals.Instance.coreProfile.premium = true;
        Globals.Instance.Save();

    }

    /// <summary>
    /// Shows the remaining cooldown as Hours:Minutes:Seconds without zero padding, so 5 h 3 min 7 s
    /// appears as 5:3:7. The text is hidden once slot 1 has no time left.
    /// </summary>
    void FreeKnfieControl()
    {
        if (Globals.Instance.coreWorldTime.listDataTime[1].result.TotalSeconds > 0)
        {
            txtTimerFreeKnife.enabled = true;
            SetString(txtTimerFreeKnife.gameObject, Globals.Instance.coreWorldTime.listDataTime[1].result.Hours + ":" + Globals.Instance.coreWorldTime.listDataTime[1].result.Minutes + ":" + Globals.Instance.coreWorldTime.listDataTime[1].result.Seconds);
        }
        else
        {
            txtTimerFreeKnife.enabled = false;
        }
    }

    /// <summary>
    /// Hides every window in ListWindow and disables the bank button and icon. OnMenu reopens the
    /// main menu and enables them again.
    /// </summary>
    public void OffMenu()
    {
        foreach (WindowControl window in ListWindow)
        {
            window.ShowState(false);
        }

        buttonBank.interactable = false;
        iconBank.enabled = false;
    }

    public void OnMenu()
    {
        CellWindow(WindowControl.TTypeWindow.MainMenu, true);
        buttonBank.interactable = true;
        iconBank.enabled = true;
    }



    public override void CoreUpdate()
    {
        base.CoreUpdate();

    SetString(txtMoney, Globals.Instance.coreProfile.money.ToString());

        DoubleBonusControl();
        FreeKnfieControl();

    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void Sound()
    {
        Globals.Instance.coreProfile.sound = !Globals.Instance.coreProfile.sound;
        if (Globals.Instance.coreProfile.sound)
        {
            soundRend.sprite = soundOn;
        }
        else
        {
            soundRend.sprite = soundOff;
        }
        Globals.Instance.Save();
    }

    public void CellShop()
    {
        CellWindow(WindowControl.TTypeWindow.Shop, true);
        // Opening the shop or bank sets the game mode to Show. Closing either one returns to the
        // main menu and sets Menu.
        GameManager.Instance.typeGameMode = GameManager.TTypeGameMode.Show;
    }
    public void CloseShop()
    {
        CellWindow(WindowControl.TTypeWindow.MainMenu, true);
        GameManager.Instance.typeGameMode = GameManager.TTypeGameMode.Menu;
    }

    public void CellBank()
    {
        CellWindow(WindowControl.TTypeWindow.Bank, true);
        GameManager.Instance.typeGameMode = GameManager.TTypeGameMode.Show;
    }
    public void CloseBank()
    {
        CellWindow(WindowControl.TTypeWindow.MainMenu, true);
        GameManager.Instance.typeGameMode = GameManager.TTypeGameMode.Menu;
    }
}
