/*
 * Between-level window that runs on Start. After a short wait, it advances KnifeControl to the
 * next level, restarts the circle animation, and refreshes the gameplay stage strip and knife row.
 * A boss level also plays the boss sound, shows the boss panel and waits 1 s instead of timeDelay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SYSAZA;
using SYSAZA.UI;
using SYSAZA.Audio;

public class NextLevelUI : WindowControl
{
    public bool boss;
    public Animator animBoss;
    public GameObject parentBoos;

    public float timeDelay = 3;
    
    public void Start()
    {
        StartCoroutine(DelayNextLevel());
        if (boss) {
            Core.Instance.CoreAudio.PlayOneShot(CoreAudio.DataSound.TType.Boss);
        }
    }

    IEnumerator DelayNextLevel()
    {
        yield return new WaitForSeconds(0.1f);
        // Both branches do the same level switch and differ only in the wait and the boss panel.
        // InitListKnife runs after NextLevel, so it reads currentLevelData as NextLevel leaves it.
        if (!boss)
        {
            yield return new WaitForSeconds(timeDelay);
            KnifeControl.Instance.NextLevel();
            KnifeControl.Instance.circleAnimator.SetTrigger("Start");
            Core.Instance.DialogApp.GetWindow(WindowControl.TTypeWindow.Gameplay).GetComponent<GamePlay>().ReCheckLevels();
            Core.Instance.DialogApp.GetWindow(WindowControl.TTypeWindow.Gameplay).GetComponent<GamePlay>().InitListKnife(KnifeControl.Instance.currentLevelData.maxKnife);

        }
        else
        {
            parentBoos.SetActive(true);
            yield return new WaitForSeconds(1f);
            KnifeControl.Instance.NextLevel();
            KnifeControl.Instance.circleAnimator.SetTrigger("Start");
            Core.Instance.DialogApp.GetWindow(WindowControl.TTypeWindow.Gameplay).GetComponent<GamePlay>().ReCheckLevels();
            Core.Instance.DialogApp.GetWindow(WindowControl.TTypeWindow.Gameplay).GetComponent<GamePlay>().InitListKnife(KnifeControl.Instance.currentLevelData.maxKnife);

        }

    }
   
}
