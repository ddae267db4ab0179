/*
 * Runs the gameplay loop around a spinning circle. StartGame resets counters and spawns the first
 * level, and input throws clones of a template knife. Once hits reach the level's maxKnife or
 * every vulcan is hit, the level is destroyed and the NextLevel window opens. Levels are drawn
 * without repetition from the current difficulty's pool, which advances when empty, with a boss
 * after every four normal levels. Each frame the circle turns by the level's directionRotate and
 * the shake eases back. Thrown knives are kept in listKnifeBuffer so restarts and level ends can
 * remove them.
 */
using System.Collections.Generic;
using SYSAZA;
using UnityEngine;

public class KnifeControl : MonoBehaviourSingleton<KnifeControl>
{
    public enum TType
    {
        Start,
        Stop,
        Reload
    }
    public TType type;
    public DataLevel.TMode typeMode;
    public int currentLevel;
    public int currentKnife;
    public int currentHit;
    public int currentStep;
    public GameObject currentSkin;

    public Animator circleAnimator;

    public DataLevel currentLevelData;
    public GameObject currentLevelObj;
    [Header("Link")]
    public Transform skakeParent;
    public GameObject circleObject;
    public Knife knifeObject;
    /// <summary>
    /// Offset that the shake target eases back toward shakeAwake, the rest position captured in
    /// Start.
    /// </summary>
    private Vector3 shakeAdded;
    private Vector3 shakeAwake;

    [Header("Data")]
    public List<DataLevel> listLevels = new List<DataLevel>();
    public List<DataLevel> listLevelsBoss = new List<DataLevel>();

    public List<DataLevel> currentListLevels = new List<DataLevel>();
    public float powerKnife = 15;

    public List<GameObject> listKnifeBuffer = new List<GameObject>();

    public int counterBoss;

    private float externTimer;
    /// <summary>
    /// True while every vulcan of the level is hit; it stops circle rotation and blocks throws.
    /// </summary>
    private bool externDestroy;

    private bool firstSpawning;
    private void Start()
    {
        type = TType.Stop;
        // Throwing is bound to the start of a hold from the input system.
        SYSAZA.InputSystem.InputManager.Instance.startHold += PushKnife;
        shakeAwake = skakeParent.position;
    }
    private void Update()
    {
        CoreUpdate();

        // Pressing H sets hits to maxKnife, which makes GameControl finish the level on the next
        // frame.
        if (Input.GetKeyDown(KeyCode.H))
            currentHit = currentLevelData.maxKnife;
    }
    public void ReCheckListLevels(DataLevel.TMode type)
    {
        // Refills only when the pool is empty, taking every level whose type matches the mode.
        if (currentListLevels.Count == 0)
        {
            currentListLevels = new List<DataLevel>();
            for (int i = 0; i < listLevels.Count; i++)
            {
                if (listLevels[i].type == type)
                    currentListLevels.Add(listLevels[i]);
            }
        }
    }
    public void StartGame()
    {
        if (type == TType.Start)
            return;
        type = TType.Start;
        currentLevel = 0;
        currentKnife = 0;
        currentHit = 0;
        currentStep = 0;
        typeMode = DataLevel.TMode.Esay;
        // Emptied so that GetLevel's first call refills the pool for the Esay mode.
        currentListLevels.Clear();
        counterBoss = 0;
        firstSpawning = false;
        circleObject.SetActive(true);
        circleObject.transform.rotation = Quaternion.identity;
        knifeObject.Disable();
        knifeObject.gameObject.SetActive(true);
        CreateLevel();
        circleAnimator.SetTrigger("Start");
        circleAnimator.ResetTrigger("Reload");
        Core.Instance.CoreAudio.PlayOneShot(SYSAZA.Audio.CoreAudio.DataSound.TType.Switch);
    }
    public void StopGame()
    {
        type = TType.Stop;
        currentKnife = 0;
        currentHit = 0;
        knifeObject.gameObject.SetActive(true);
        circleAnimator.ResetTrigger("Start");
        circleAnimator.ResetTrigger("Reload");
        if (currentLevelObj)
            Destroy(currentLevelObj);
        for (int i = 0; i < listKnifeBuffer.Count; i++)
        {
            if (listKnifeBuffer[i])
                Destroy(listKnifeBuffer[i]);
        }
    }
    public void CreateLevel()
    {
        if (currentLevelObj)
        {
            // Leaving a boss level resets currentStep and rebuilds the gameplay window's level
            // list.
            if (currentLevelData.boss)
            {
                currentStep = 0;
                Core.Instance.DialogApp.GetWindow(SYSAZA.UI.WindowControl.TTypeWindow.Gameplay).GetComponent<GamePlay>().InitListLevel();
            }
            Destroy(currentLevelObj);
        }
        currentLevelObj = Instantiate(GetLevel().gameObject, circleObject.transform);
        currentLevelData = currentLevelObj.GetComponent<DataLevel>();
    }
    private DataLevel GetLevel()
    {

        if (!firstSpawning)
        {
            ReCheckListLevels(typeMode);
            firstSpawning = true;
            counterBoss += 1;
            // Removed from the pool so it is not drawn again later from the same pool.
            currentListLevels.Remove(listLevels[0]);
            return listLevels[0];
        }
        if (currentListLevels.Count == 0)
        {
            // Difficulty goes Esay, then Normal, then Hard, and afterwards alternates between
            // Normal and Hard each time a pool runs out.
            if (typeMode == DataLevel.TMode.Esay)
                typeMode = DataLevel.TMode.Normal;
            else if (typeMode == DataLevel.TMode.Normal)
                typeMode = DataLevel.TMode.Hard;
            else if (typeMode == DataLevel.TMode.Hard)
                typeMode = DataLevel.TMode.Normal;
            ReCheckListLevels(typeMode);
        }
        DataLevel currentLevelPrefab = null;

        // Trace: the first level sets counterBoss to 1 and three more normal levels bring it to 4,
        // so the fifth draw picks a random boss and resets the counter to 0.
        if (counterBoss >= 4)
        {
            currentLevelPrefab = listLevelsBoss[UnityEngine.Random.Range(0, listLevelsBoss.Count)];
            counterBoss = 0;
        }
        else
        {
            int idLevel = UnityEngine.Random.Range(0, currentListLevels.Count);
            currentLevelPrefab = currentListLevels[idLevel];

            currentListLevels.RemoveAt(idLevel);
            counterBoss += 1;
        }

        return currentLevelPrefab;
    }
    public void NextLevel()
    {
        currentStep += 1;
        currentLevel += 1;
        CreateLevel();
        type = TType.Start;
        GameManager.Instance.sessionStage = currentLevel;
        Core.Instance.CoreAudio.PlayOneShot(SYSAZA.Audio.CoreAudio.DataSound.TType.Switch);
    }
    public void RestartLevel()
    {
        currentHit = 0;
        currentKnife = 0;
        currentLevelObj.GetComponent<DataLevel>().RestartCrack();
        knifeObject.gameObject.SetActive(true);
        foreach (GameObject gm in listKnifeBuffer)
            Destroy(gm);
        listKnifeBuffer = new List<GameObject>();
        type = TType.Start;
    }

    private void AddShake()
    {
        // Each hit pushes the shake target 0.6 up, and ShakeControl eases it back.
        shakeAdded.y += 0.6f;
    }
    private void AddRandomShake()
    {
        shakeAdded.y = UnityEngine.Random.Range(-.5f, .5f);
        shakeAdded.x = UnityEngine.Random.Range(-.5f, .5f);
    }
    private void ShakeControl()
    {
        // The target eases 15% per frame toward rest and the parent follows it at 10%, giving a
        // damped bounce.
        shakeAdded = Vector3.Lerp(shakeAdded, shakeAwake, 0.15f);
        skakeParent.position = Vector3.Lerp(skakeParent.position, shakeAdded, 0.10f);
    }
    private void CoreUpdate()
    {
        if (currentLevelObj)
        {
            // The length of directionRotate is the level's spin speed, applied as degrees per
            // second around z.
            if (!externDestroy)
                circleObject.transform.Rotate(currentLevelObj.GetComponent<DataLevel>().directionRotate * Time.deltaTime);

            ShakeControl();
        }
        if (type == TType.Start)
            GameControl();
        else
            externDestroy = false;
    }
    private void GameControl()
    {
        externDestroy = true;
        // externDestroy starts true and is cleared by any vulcan not yet hit; levels without
        // vulcans never set it.
        if (currentLevelData && currentLevelData.listVulcans.Count > 0)
        {
            if (currentLevelData)
            {
                for (int i = 0; i < currentLevelData.listVulcans.Count; i++)
                {
                    if (!currentLevelData.listVulcans[i].events)
                    {
                        externDestroy = false;
                        break;
                    }
                }
            }
        }
        else
            externDestroy = false;

        if (externDestroy)
        {
            externTimer += Time.deltaTime;
            currentLevelObj.transform.localScale = Vector3.Lerp(currentLevelObj.transform.localScale, new Vector3(0.8f, 0.7f, 1), 0.015f);
            // Scheduled every frame while destruction is pending, so the random shake keeps being
            // refreshed.
            Invoke("AddRandomShake", 0.1f);
        }
        else
            externTimer = 0;

        // Ends the level when hits reach maxKnife, or after one second in the vulcan state; the
        // flag picks the vulcan explosion.
        if (currentHit >= currentLevelData.maxKnife || (externDestroy && externTimer >= 1))
        {
            currentLevelObj.GetComponent<DataLevel>().DestroyLevel(externDestroy);
            for (int i = 0; i < listKnifeBuffer.Count; i++)
            {
                if (listKnifeBuffer[i])
                {
                    listKnifeBuffer[i].transform.SetParent(null);
                    // Stuck knives fall off: events is cleared, a new Rigidbody2D with gravity 5
                    // drops them, and each is destroyed after 3 seconds.
                    listKnifeBuffer[i].GetComponent<Knife>().events = false;
                    listKnifeBuffer[i].AddComponent<Rigidbody2D>();
                    listKnifeBuffer[i].GetComponent<Rigidbody2D>().gravityScale = 5;
                    Destroy(listKnifeBuffer[i].gameObject, 3);
                }
            }
            listKnifeBuffer = new List<GameObject>();

            circleAnimator.SetTrigger("Reload");

            currentKnife = 0;
            currentHit = 0;

            type = TType.Stop;
            Core.Instance.DialogApp.CellWindow(SYSAZA.UI.WindowControl.TTypeWindow.NextLevel);

            // A counterBoss of 4 means GetLevel's next draw is a boss, so the NextLevel window is
            // flagged.
            if (counterBoss >= 4)
                Core.Instance.DialogApp.GetWindow(SYSAZA.UI.WindowControl.TTypeWindow.NextLevel).GetComponent<NextLevelUI>().boss = true;

            Core.Instance.DialogApp.GetWindow(SYSAZA.UI.WindowControl.TTypeWindow.Gameplay).GetComponent<GamePlay>().ReCheckLevels();
            KnifeControl.Instance.knifeObject.gameObject.SetActive(true);
        }
    }
    private void PushKnife()
    {
        // Throws are ignored while a level is being destroyed, outside play, or while a knife is
        // in flight, because the template stays hidden until AddHit.
        if (externDestroy)
            return;
        if (type == TType.Stop)
            return;
        if (!knifeObject.gameObject.activeSelf)
            return;
        // currentKnife counts throws from 0; with a maxKnife of 5 the check passes for counts
        // 0..5, which allows six throws.
        if (currentKnife <= currentLevelData.maxKnife)
        {
            GameObject createdKnife = Instantiate(knifeObject.gameObject, knifeObject.transform.parent);
            // Hiding the template blocks further throws until this knife sticks and AddHit shows
            // it again.
            knifeObject.gameObject.SetActive(false);
            Knife currentKnifeScr = createdKnife.GetComponent<Knife>();
            currentKnifeScr.Enable();
            currentKnifeScr.localRig.AddForce(Vector2.up * powerKnife, ForceMode2D.Impulse);
            listKnifeBuffer.Add(createdKnife);
            currentKnife += 1;
            Core.Instance.DialogApp.GetWindow(SYSAZA.UI.WindowControl.TTypeWindow.Gameplay).GetComponent<GamePlay>().RemoveKnife();
        }
    }
    public void AddHit()
    {
        knifeObject.gameObject.SetActive(true);
        GameManager.Instance.sessionHit += 1;
        currentHit += 1;
        AddShake();
        Core.Instance.CoreAudio.PlayOneShot(SYSAZA.Audio.CoreAudio.DataSound.TType.Hit);
    }
    public void SetSkin(GameObject targetSkin)
    {
        if (currentSkin)
            Destroy(currentSkin);
        // The skin is instantiated under the template, so every thrown clone carries it.
        currentSkin = Instantiate(targetSkin, knifeObject.transform);
    }
}
