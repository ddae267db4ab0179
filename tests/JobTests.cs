/*
 * Drives a fresh game through the host's text commands ("click", "tap", "hit", "wait", "key") and
 * checks the printed log, the host's screen text and the scene's fields after each step. Several
 * tests write profile or session fields straight into scene.globals.coreProfile or
 * scene.gameManager before playing, to reach a case without playing up to it. A second Host built
 * on the same folder reloads what the first saved, which is how saving is checked.
 * StandInStore.pays is static and no test here resets it, so once set it stays set for later tests
 * in the same process.
 */
using SYSAZA.Utility;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>One short test for each job of the game, played as a player would.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void StartShowsTheSavedProfileAndSkin()
    {
        // The profile is written and saved directly, so the new Host below has something to load
        // from the same folder.
        scene.globals.coreProfile.money = 42;
        scene.globals.coreProfile.hit = 7;
        scene.globals.coreProfile.stage = 3;
        scene.globals.coreProfile.currentKnife = 2;
        scene.globals.coreProfile.sound = false;
        scene.database.listKnife[2].buy = true;
        scene.globals.Save();

        // Replacing host also switches scene, since scene reads host.scene; host.Opening is then
        // the new host's first screen.
        host = new Host(folder);

        Assert.Contains("Coins: 42", host.Opening);
        Assert.Contains("MainMenu: Best Hit: 7  Best Stage: 3", host.Opening);
        Assert.DoesNotContain("Shop:", host.Opening);
        Assert.DoesNotContain("Bank:", host.Opening);
        Assert.Contains("Sound Icon(sound off)", host.Opening);
        Assert.Contains("skin knife2, knife held", host.Opening);
        Assert.DoesNotContain("sound:", host.Opening);
    }

    [Fact]
    public void PlayShowsTheHudAndTheFirstLevel()
    {
        string log = Play("click Play");

        Assert.Contains("Gameplay: Hits: 0  Stage: Stage 1  Icon(knife) x5  Marker(lit)  Marker(unlit) x3  Boss Marker(boss)", log);
        Assert.Contains("Field: Easy 1 at", log);
        Assert.DoesNotContain("MainMenu:", log);
        Assert.Contains("[Bank off]", log);
    }

    [Fact]
    public void AKnifeSticksInTheWood()
    {
        // The tap and the play up to it are run apart, so log holds only what the hit printed.
        Play("click Play", "tap");
        string log = Play("hit circle");

        Assert.Contains("sound: Hit", log);
        // One hit dims the first of the five knife icons, leaving four lit, and currentHit counts
        // it.
        Assert.Contains("Hits: 1  Stage: Stage 1  Icon(knife, dim)  Icon(knife) x4", log);
        Assert.Contains("1 knives stuck; skin knife0, knife held", log);
        Assert.Equal(1, scene.knifeControl.currentHit);
    }

    [Fact]
    public void AllKnivesInClearTheStage()
    {
        Play("click Play");
        // Throws(5) is five tap and "hit circle" pairs, one for each of the five knives that stage
        // 1 shows.
        string log = Play(Throws(5));

        Assert.Contains("sound: Destroy", log);
        Assert.Contains("NextLevel: Title: Stage clear", log);
        Assert.Contains("Field: Easy 1 (broken)", log);

        // Four seconds let the clear window pass; stage 2 then has six knives and two lit markers,
        // and sessionStage counts the one stage cleared.
        log = Play("wait 4");
        Assert.Contains("Stage: Stage 2  Icon(knife) x6  Marker(lit) x2  Marker(unlit) x2", log);
        Assert.Equal(DataLevel.TMode.Esay, scene.knifeControl.currentLevelData.type);
        Assert.Equal(1, scene.gameManager.sessionStage);
    }

    [Fact]
    public void AllVulcansHitBreakTheLevel()
    {
        // LevelFirst moves Normal 2 to the head of listLevels so Play starts on it; two vulcan
        // hits leave the screen at "vulcans 1", so a third one is the last.
        LevelFirst("Normal 2");
        Play("click Play", "tap", "hit vulcan", "hit vulcan");
        Assert.Contains("vulcans 1", host.Screen());

        // Half a second after the last vulcan the level is still shrinking (localScale.y below 1)
        // and no stage window shows; it appears within the next 0.7 s.
        Play("hit vulcan", "wait 0.5");
        Assert.DoesNotContain("NextLevel:", host.Screen());
        Assert.True(scene.knifeControl.currentLevelObj.transform.localScale.y < 1);

        string log = Play("wait 0.7");
        Assert.Contains("sound: Destroy", log);
        Assert.Contains("NextLevel:", log);
    }

    [Fact]
    public void AnAppleGivesACoin()
    {
        // Easy 2 is put first because its apple is needed; one apple adds one coin to both the
        // profile and sessionMoney and leaves one entry in listCrack.
        LevelFirst("Easy 2");
        string log = Play("click Play", "tap", "hit apple");

        Assert.Contains("sound: Point", log);
        Assert.Contains("Coins: 1", log);
        Assert.Contains("apples 1;", log);
        Assert.Single(scene.knifeControl.currentLevelData.listCrack);
        Assert.Equal(1, scene.gameManager.sessionMoney);
    }

    [Fact]
    public void AKnifeIntoAKnifeEndsTheRun()
    {
        // sessionAdv is preset to 4; with it, the fail at the end of this run shows an
        // interstitial ad.
        scene.gameManager.sessionAdv = 4;
        Play("click Play");
        // The first knife sticks and the second hits it, so the run ends at Hits 1, Stage 0, and
        // the profile's best hit becomes 1.
        string log = Play(Throws(2, "knife"));
        log += Play("wait 1");

        Assert.Contains("sound: Fail", log);
        Assert.Contains("ad: interstitial shown", log);
        Assert.Contains("EndGame: Stage: 0  Hits: 1  Coins: +0  [Home]  [Restart]", host.Screen());
        Assert.DoesNotContain("Gameplay:", host.Screen());
        Assert.Equal(1, scene.globals.coreProfile.hit);
    }

    [Fact]
    public void RespawnForCoinsReplaysTheLevel()
    {
        // Seeding the stub's Random makes every random draw on the way to stage 4 repeat from run
        // to run.
        Random.InitState(2);
        ToStageFour();
        // Exactly ten coins pay the first respawn's cost of 10, so after Pay the coins read 0.
        scene.globals.coreProfile.money = 10;
        string level = scene.knifeControl.currentLevelObj.name;
        Play(Throws(2, "knife"));
        string log = Play("wait 1");
        Assert.Contains("Respawn: Cost: 10  [Pay]  [Watch]  [Close]", log);
        // The crack of the failed try is kept so the test can see the respawn remove it;
        // Assert.False(crack) checks that through GameObject's bool conversion.
        GameObject crack = scene.knifeControl.currentLevelData.listCrack[0];

        log = Play("click Pay");
        Assert.Contains("Coins: 0", log);
        // The respawn replays stage 4 on the same level object, keeps the hit count at 1, gives
        // back all seven knives and leaves listKnifeBuffer empty.
        Assert.Contains("Gameplay: Hits: 1  Stage: Stage 4  Icon(knife) x7", log);
        Assert.Equal(level, scene.knifeControl.currentLevelObj.name);
        Assert.Empty(scene.knifeControl.listKnifeBuffer);
        Assert.False(crack);
    }

    [Fact]
    public void EndGameDoublesTheRunsCoinsAndGoesHome()
    {
        Play("click Play");
        // Three coins go into both the run and the profile, so DoubleBonus adds the run's three
        // once more: 3 + 3 = 6.
        scene.gameManager.sessionMoney = 3;
        scene.globals.coreProfile.money = 3;
        Play(Throws(2, "knife"));
        Assert.Contains("Coins: +3  [DoubleBonus]", Play("wait 1"));

        // DoubleBonus shows the ads loader first; 0.1 s later the coins read 6 and the button is
        // gone, so the bonus is given only once.
        string log = Play("click DoubleBonus");
        Assert.Contains("Ads: Loader(loader)", log);
        log = Play("wait 0.1");
        Assert.Contains("Coins: 6", log);
        Assert.DoesNotContain("[DoubleBonus]", log);

        log = Play("click Home");
        Assert.Contains("MainMenu: Best Hit: 1  Best Stage: 0", log);
        Assert.DoesNotContain("EndGame:", log);
    }

    [Fact]
    public void ShopBuysAndEquipsAKnife()
    {
        // Ten coins match knife 1's price of 10, leaving 0 after the purchase; its dim icon marks
        // it as not yet bought.
        scene.globals.coreProfile.money = 10;
        string log = Play("click Shop");
        Assert.Contains("Shop: [Knife]  Icon(knife0)  Equipped(equipped)  [Knife]  Icon(knife1, dim)  Price: 10", log);

        log = Play("click Knife 1");
        Assert.Contains("BuyUI: Price: 10  [Okey]  [Dont]", log);

        log = Play("click Okey");
        Assert.Contains("sound: Buy", log);
        Assert.Contains("Coins: 0", log);
        Assert.Contains("[Knife]  Icon(knife1)  Equipped(equipped)", log);
        Assert.Contains("skin knife1", log);
        Assert.Equal(1, scene.globals.coreProfile.currentKnife);

        // Clicking a knife that is already owned just equips it.
        Play("click Knife 0");
        Assert.Contains("skin knife0", host.Screen());

        // With no coins left, clicking knife 2, which is not bought, opens the Bank in place of
        // the shop; the new Host then reads knife 0, so equipping is saved at once.
        log = Play("click Knife 2");
        Assert.Contains("Bank:", log);
        Assert.DoesNotContain("Shop:", log);
        Assert.Contains("skin knife0", new Host(folder).Opening);
    }

    [Fact]
    public void TheBankAsksTheStoreWhichAnswersUnpaid()
    {
        // With pays false the store answers both Pack 2 and Adblock unpaid, and neither coins nor
        // adblock are granted.
        Play("click Bank");
        string log = Play("click Pack 2", "click Adblock");

        Assert.Contains("store: add_money_2 not paid", log);
        Assert.Contains("Coins: 0", host.Screen());
        Assert.False(scene.globals.coreProfile.adblock);
        Assert.Contains("MainMenu:", Play("click Close"));
    }

    [Fact]
    public void DoubleBonusRunsForItsTime()
    {
        // On a fresh profile DoubleBonus plays a rewarded video, then shows a one-minute timer and
        // turns premium on; a second click while it runs shows no ad.
        string log = Play("click DoubleBonus");
        Assert.Contains("ad: rewarded video shown", log);

        log = Play("wait 0.1");
        Assert.Contains("Double Bonus: 0:59  Double Bonus Effect(glow)", log);
        Assert.True(scene.globals.coreProfile.premium);

        Assert.DoesNotContain("ad:", Play("click DoubleBonus"));
    }

    [Fact]
    public void FreeKnifeStartsADayLongCountdown()
    {
        // FreeKnife starts a 24-hour timer, shown as 23:59:59 after 0.1 s; clicking it again while
        // it runs shows no ad.
        Play("click FreeKnife");
        Assert.Contains("Free Knife: 23:59:59", Play("wait 0.1"));
        Assert.DoesNotContain("ad:", Play("click FreeKnife"));
    }

    [Fact]
    public void SoundOffIsSilent()
    {
        // The Sound button writes false to the profile, and every later play sound is left out of
        // the log.
        string log = Play("click Sound");
        Assert.Contains("Sound Icon(sound off)", log);
        Assert.False(scene.globals.coreProfile.sound);

        log = Play("click Play", "tap", "hit circle");
        Assert.DoesNotContain("sound:", log);
    }

    [Fact]
    public void RatingIsAskedAfterManyGames()
    {
        // sessionGame is preset to 15, so Home after this run shows the rating promo; Rate opens
        // the store page, leaves estimate false and resets sessionGame to 0.
        scene.gameManager.sessionGame = 15;
        Play("click Play");
        Play(Throws(2, "knife"));
        string log = Play("wait 1", "click Home");
        Assert.Contains("Promo: Title: Like the game? Rate it!  [Rate]  [Close]", log);

        log = Play("click Rate");
        Assert.Contains("open url: https://play.google.com/", log);
        Assert.DoesNotContain("Promo:", log);
        Assert.False(scene.globals.coreProfile.estimate);
        Assert.Equal(0, scene.gameManager.sessionGame);
    }

    [Fact]
    public void TheProfileSurvivesARestart()
    {
        scene.globals.coreProfile.money = 20;
        StandInStore.pays = true;
        // One pass sets everything the profile saves: adblock bought, sound off, both timers
        // started, a run with best hit 1, and knife 1 bought for 10 of the 20 coins.
        Play("click Bank", "click Adblock", "click Close", "click Sound", "click DoubleBonus", "click FreeKnife", "click Play");
        Play(Throws(2, "knife"));
        Play("wait 1", "click Home", "click Shop", "click Knife 1", "click Okey");

        // A new Host on the same folder reloads the profile; the short wait makes both timers
        // print, showing under a minute left on the bonus and under a day on the free knife.
        host = new Host(folder);
        string log = Play("wait 0.1");

        Assert.Contains("Coins: 10", log);
        Assert.Contains("Best Hit: 1", log);
        Assert.Contains("Sound Icon(sound off)", log);
        Assert.Contains("skin knife1", log);
        Assert.Contains("Double Bonus: 0:5", log);
        Assert.Contains("Free Knife: 23:59:5", log);
        Assert.True(scene.database.listKnife[1].buy);
        Assert.True(scene.globals.coreProfile.adblock);
        Assert.True(scene.globals.coreProfile.premium);
    }

    [Fact]
    public void ExitQuitsTheGame()
    {
        // Exit prints the quit line and sets host.quit, which the test reads back.
        Assert.Contains("The game quits.", Play("click Exit"));
        Assert.True(host.quit);
    }
}
