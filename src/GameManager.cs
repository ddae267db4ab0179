/*
 * Runs the session state machine between menu, play and end. Play starts a run through
 * KnifeControl and resets the session counters. Fail shows the respawn or end window after a short
 * delay and records the best hit and stage, ContrinueGame resumes the same level, and End returns
 * to the menu. Each of these transitions saves the profile. Every frame it also slides the waiting
 * knife to a position chosen by the mode.
 */
using System.Collections;
using System.Collections.Generic;
using SYSAZA;
using SYSAZA.UI;
using UnityEngine;

public class GameManager : MonoBehaviourSingleton<GameManager>
{

    public enum TTypeGameMode
    {
        Menu,
        Game,
        End,
        Show
    }
    [Header("Data")]
    public TTypeGameMode typeGameMode;
    public int sessionHit;
    public int sessionStage;
    public int sessionMoney;
    public int sessionGame;
    public int sessionAdv;
    public int sessionRespawn;
    public int sessionRespawnCounter;

    [Header("Link")]
    public CoreMainMenu coreMainMenu;
    public KnifeControl knifeControl;
    public bool sessionRestart;
    private void Update()
    {
        CoreUpdate();
    }
    /// <summary>
    /// The knife eases 15% of the way per frame toward y -4 in Game, 0 in Menu, and -15 in End or
    /// Show.
    /// </summary>
    public void CoreUpdate()
    {
        if (typeGameMode == TTypeGameMode.Game)
        {
            knifeControl.knifeObject.transform.localPosition = Vector3.Lerp(knifeControl.knifeObject.transform.localPosition, new Vector3(0, -4, 0), 0.15f);
        }
        else if (typeGameMode == TTypeGameMode.Menu)
        {
            knifeControl.knifeObject.transform.localPosition = Vector3.Lerp(knifeControl.knifeObject.transform.localPosition, new Vector3(0, 0, 0), 0.15f);
        }
        else
        {
            knifeControl.knifeObject.transform.localPosition = Vector3.Lerp(knifeControl.knifeObject.transform.localPosition, new Vector3(0, -15, 0), 0.15f);
        }
    }
    public void Play()
    {
        // Re-entry guard: a second Play during a run would reset the session counters mid-game.
        if (typeGameMode == TTypeGameMode.Game)
            return;
        typeGameMode = TTypeGameMode.Game;

        coreMainMenu.OffMenu();
        Core.Instance.DialogApp.CellWindow(WindowControl.TTypeWindow.Gameplay);
        knifeControl.StartGame();

        sessionHit = 0;
        sessionStage = 0;
        sessionMoney = 0;
        sessionRespawnCounter = 0;
        sessionRespawn = 0;
        // sessionGame and sessionAdv keep counting across runs; they gate the rating prompt in End
        // and the video ad in DelayFail.
        sessionGame += 1;
        sessionAdv += 1;
        sessionRestart = false;
        Globals.Instance.Save();
    }
    public void Fail()
    {
        StartCoroutine(DelayFail());
    }
    public IEnumerator DelayFail()
    {
        // Stopping KnifeControl halts GameControl, so no level completion can fire during the fail
        // sequence.
        typeGameMode = TTypeGameMode.End;
        knifeControl.type = KnifeControl.TType.Stop;
        if (!Globals.Instance.coreProfile.adblock)
        {
            // The threshold is a fresh integer 3, 4 or 5 on each fail; a sessionAdv of 4 shows the
            // video unless 5 is drawn.
            if (sessionAdv >= UnityEngine.Random.Range(3, 6))
            {
                Core.Instance.CoreAdMob.CellVideoAdv();
                sessionAdv = 0;
            }
        }
        Core.Instance.DialogApp.GetWindow(WindowControl.TTypeWindow.Gameplay).ShowState(false);
        yield return new WaitForSeconds(0.4f);
        // Respawn is offered only from the fourth level on, since currentLevel counts from 0;
        // earlier fails go straight to EndGame.
        if (KnifeControl.Instance.currentLevel >= 3)
        {
            if (Globals.Instance.coreProfile.adblock)
            {
                if (sessionRespawn <= 3)
                {
                    sessionRespawnCounter += 1;
                    Core.Instance.DialogApp.CellWindow(WindowControl.TTypeWindow.Respawn);
                }
                else
                {
                    sessionRespawnCounter += 1;
                    Core.Instance.DialogApp.CellWindow(WindowControl.TTypeWindow.Respawn);
                }
            }
            else
            {

                if (sessionRespawn <= 5)
                {
                    sessionRespawnCounter += 1;
                    Core.Instance.DialogApp.CellWindow(WindowControl.TTypeWindow.Respawn);
                }
                else
                {
                    sessionRespawnCounter += 1;
                    Core.Instance.DialogApp.CellWindow(WindowControl.TTypeWindow.Respawn);
                }
            }

        }
        else
            Core.Instance.DialogApp.CellWindow(WindowControl.TTypeWindow.EndGame);

        // Best values are only raised, never lowered.
        if (sessionHit > Globals.Instance.coreProfile.hit)
            Globals.Instance.coreProfile.hit = sessionHit;
        if (sessionStage > Globals.Instance.coreProfile.stage)
            Globals.Instance.coreProfile.stage = sessionStage;

        Globals.Instance.Save();

        Core.Instance.CoreAudio.PlayOneShot(SYSAZA.Audio.CoreAudio.DataSound.TType.Fail);
    }
    public void ContrinueGame()
    {
        typeGameMode = TTypeGameMode.Game;

        coreMainMenu.OffMenu();
        Core.Instance.DialogApp.CellWindow(WindowControl.TTypeWindow.Gameplay);
        // RestartLevel clears thrown knives and cracks but keeps the same level object and its
        // index.
        KnifeControl.Instance.RestartLevel();
        sessionRestart = true;

        Globals.Instance.Save();
    }
    public void End()
    {
        if (typeGameMode == TTypeGameMode.Menu)
            return;
        typeGameMode = TTypeGameMode.Menu;
        knifeControl.StopGame();
        coreMainMenu.OnMenu();
        KnifeControl.Instance.circleAnimator.SetTrigger("Reload");

        // The threshold is a new float in 8..15 on each call, so a sessionGame of 10 passes only
        // when the draw is at most 10; the estimate flag must also be set.
        if (sessionGame >= UnityEngine.Random.Range(8f, 15f) && Globals.Instance.coreProfile.estimate)
            Estimate();

        Globals.Instance.Save();
    }

    public void Estimate()
    {
        Core.Instance.DialogApp.CellWindow(WindowControl.TTypeWindow.Promo);
    }
    public void AddMoney()
    {
        int money = 1;
        // Premium doubles the coin to 2, while sessionMoney counts pickups and adds 1 either way.
        if (Globals.Instance.coreProfile.premium)
            money += 1;
        Globals.Instance.coreProfile.money += money;
        sessionMoney += 1;
    }
}
