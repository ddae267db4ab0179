/*
 * Checks the rules the job tests lean on: level order by stage, respawn pricing, the buy guard,
 * store crediting, timer text, the premium apple bonus and restart. Each test plays through the
 * same host commands and reads the scene's fields, sometimes setting them first to reach a case
 * quickly. "key H", used directly and through ToStageFour, moves a stage on without throwing
 * knives.
 */
using SYSAZA.Utility;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The rules the jobs rest on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void LevelsGoEasyThenNormalAndHardWithABossEveryFifthStage()
    {
        // ToStageFour passes Easy 2 and Easy 3, so stages 1 to 3 are Easy and stage 4 is Normal,
        // with seven knives and four lit markers.
        string log = ToStageFour();
        Assert.Contains("Field: Easy 2", log);
        Assert.Contains("Field: Easy 3", log);
        Assert.Contains("Stage: Stage 4  Icon(knife) x7  Marker(lit) x4  Boss Marker(boss)", log);
        Assert.Equal(DataLevel.TMode.Normal, scene.knifeControl.currentLevelData.type);

        // Stage 5 is the boss stage: its window needs the longer 1.5 s wait, it has eight knives
        // and it lights the boss marker.
        log = Play("key H", "wait 1.5");
        Assert.Contains("sound: Boss", log);
        Assert.Contains("Boss: Boss fight!", log);
        Assert.Contains("Stage: Stage 5  Icon(knife) x8  Marker(lit) x4  Boss Marker(boss lit)", log);
        Assert.True(scene.knifeControl.currentLevelData.boss);

        // After the boss the markers start again at one lit, stage 6 stays Normal and stage 7
        // turns Hard.
        log = Play("key H", "wait 0.5");
        Assert.Contains("Stage: Stage 6  Icon(knife) x7  Marker(lit)  Marker(unlit) x3  Boss Marker(boss)", log);
        Assert.Equal(DataLevel.TMode.Normal, scene.knifeControl.currentLevelData.type);

        Play("key H", "wait 0.5");
        Assert.Equal(DataLevel.TMode.Hard, scene.knifeControl.currentLevelData.type);
    }

    [Fact]
    public void RespawnCostsTenCoinsAnOfferAndItsButtonFollowsTheCoins()
    {
        // The first respawn is taken through Watch, so the 15 coins stay untouched; the second
        // offer costs 20, more than 15, so Pay is shown off.
        ToStageFour();
        scene.globals.coreProfile.money = 15;
        Play(Throws(2, "knife"));
        Assert.Contains("Respawn: Cost: 10  [Pay]", Play("wait 1"));

        Play("click Watch", "wait 0.1");
        Assert.Contains("Gameplay:", host.Screen());
        Play(Throws(2, "knife"));
        Assert.Contains("Respawn: Cost: 20  [Pay off]", Play("wait 1"));

        string log = Play("click Close", "wait 0.1");
        // Close ends the run at Stage 3, the three stages cleared before stage 4, with the coins
        // still 15.
        Assert.Contains("EndGame: Stage: 3", log);
        Assert.Equal(15, scene.globals.coreProfile.money);
    }

    [Fact]
    public void OkeyIsLiveOnlyWhileTheKnifeIsAffordable()
    {
        // The coins drop to 9 while BuyUI is open at price 10; after 0.1 s Okey turns off,
        // clicking it only logs that it is off, and knife 1 stays unbought.
        scene.globals.coreProfile.money = 10;
        Play("click Shop", "click Knife 1");
        scene.globals.coreProfile.money = 9;

        string log = Play("wait 0.1", "click Okey");
        Assert.Contains("BuyUI: Price: 10  [Okey off]", log);
        Assert.Contains("Okey is off", log);
        Assert.False(scene.database.listKnife[1].buy);
        Assert.DoesNotContain("BuyUI:", Play("click Dont"));
    }

    [Fact]
    public void APaidStoreCreditsAPackOnceAndAdblockEndsTheAds()
    {
        // With pays true, Pack 2 credits exactly 700 coins to a fresh profile, so the pack is
        // counted once.
        host = new Host(folder);
        StandInStore.pays = true;
        Play("click Bank", "click Pack 2");
        Assert.Equal(700, scene.globals.coreProfile.money);

        // Adblock then stops the DoubleBonus video, which still turns premium on, and the
        // interstitial that sessionAdv 4 would bring at the fail.
        Play("click Adblock", "click Close");
        Assert.True(scene.globals.coreProfile.adblock);
        Assert.DoesNotContain("ad:", Play("click DoubleBonus"));
        Assert.True(scene.globals.coreProfile.premium);

        scene.gameManager.sessionAdv = 4;
        Play("click Play");
        Play(Throws(2, "knife"));
        Assert.DoesNotContain("ad:", Play("wait 1"));
    }

    [Fact]
    public void TimersCountTheWholeTimeLeft()
    {
        CoreWorldTime world = scene.globals.coreWorldTime;
        // RefreshTimer sets timer 1, the free knife, to 3600 s, and start marks it running, so
        // FreeKnife shows no ad.
        world.RefreshTimer(1, 3600);
        world.listDataTime[1].start = true;
        Assert.DoesNotContain("ad:", Play("click FreeKnife"));

        // After the 0.1 s wait the free knife has 3600.9 s left and shows 1:0:0, and the bonus has
        // 60.9 s and shows 1:00; in both the fraction is dropped.
        world.RefreshTimer(1, 3601);
        world.RefreshTimer(0, 61);
        world.listDataTime[0].start = true;
        string log = Play("wait 0.1");
        Assert.Contains("Double Bonus: 1:00", log);
        Assert.Contains("Free Knife: 1:0:0", log);
    }

    [Fact]
    public void PremiumDoublesApplesOnlyWhileTheBonusRuns()
    {
        LevelFirst("Easy 2");
        // Setting timerDoubleBonus to 2 makes the bonus last two seconds; an apple under premium
        // adds 2 coins to the profile.
        scene.coreMainMenu.timerDoubleBonus = 2;
        Play("click DoubleBonus", "wait 0.1", "click Play", "tap", "hit apple");
        Assert.Equal(2, scene.globals.coreProfile.money);

        // After 2.5 s the bonus has ended, so the next apple adds only 1 coin, 3 in all, and
        // sessionMoney ends at 2.
        Assert.DoesNotContain("Double Bonus", Play("wait 2.5"));
        Assert.False(scene.globals.coreProfile.premium);
        Play("hit apple");
        Assert.Equal(3, scene.globals.coreProfile.money);
        Assert.Equal(2, scene.gameManager.sessionMoney);
    }

    [Fact]
    public void RestartBeginsANewRunAfterItsDelay()
    {
        // After the fail and Close, Restart shows no Gameplay within 1 s but does by 1.5 s, back
        // at stage 1 with 0 hits, and sessionGame counts both runs.
        ToStageFour();
        Play(Throws(2, "knife"));
        Play("wait 1", "click Close", "wait 0.1");

        Assert.DoesNotContain("Gameplay:", Play("click Restart", "wait 1"));
        string log = Play("wait 0.5");
        Assert.Contains("Gameplay: Hits: 0  Stage: Stage 1", log);
        Assert.Equal(2, scene.gameManager.sessionGame);

        // The new run draws from Easy again, not from the last run's leftover levels.
        Play("key H", "wait 0.5");
        Assert.Equal(DataLevel.TMode.Esay, scene.knifeControl.currentLevelData.type);
    }
}
