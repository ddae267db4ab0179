/*
 * In-run HUD: each frame it shows the hit count and stage number, along with a row of knife icons
 * for the current level and a strip of five stage markers. KnifeControl supplies the level data.
 * NextLevelUI calls ReCheckLevels and InitListKnife between levels, and each RemoveKnife call
 * greys one more icon.
 */
using System.Collections.Generic;
using UnityEngine;
using SYSAZA.UI;
using UnityEngine.UI;

public class GamePlay : WindowControl
{
   public GameObject hitValue;

    public Transform contentListKnifel;
    public GameObject prefabKnife;
    public List<GameObject> listKnife;

    [Header("Levels")]
    public GameObject txtLevelCounter;
    public Transform contentLevels;
    public GameObject prefabNativeLevel;
    public GameObject prefabBossLevel;
    public List<DataLevelUIGamaplay> listLevelsBuffer = new List<DataLevelUIGamaplay>();

    public int curCounter;

    public Color enableKinfe;
    public Color disableKinfe;

    public void Update()
    {
       
        CoreUpdate();

        HeaderControl();
        LevelCounterControl();
    }

    public void Start()
    {
        InitListKnife(KnifeControl.Instance.currentLevelData.maxKnife);
        InitListLevel();
    }

    void HeaderControl()
    {
        SetString(hitValue, GameManager.Instance.sessionHit.ToString());
    }

    public void InitListKnife(int maxKnife)
    {
        // Old icons are destroyed before the list is replaced, so rebuilding does not stack rows.
        // The check skips entries that are already destroyed.
        for (int i = 0; i < listKnife.Count; i++)
        {
            if (listKnife[i])
            {
                Destroy(listKnife[i]);
            }
        }

        listKnife = new List<GameObject>();
        curCounter = 0;

        for (int i = 0; i < maxKnife; i++)
        {
            GameObject buff = Instantiate(prefabKnife, contentListKnifel);
            listKnife.Add(buff);
        }
    }

    public void RemoveKnife()
    {
        // Each call greys icons 0 to curCounter-1, so the third call colours indices 0, 1 and 2.
        // curCounter must stay within the number of icons built by InitListKnife.
        curCounter++;
      
        for (int i = 0; i < curCounter; i++)
        {
            listKnife[i].GetComponentInChildren<Image>().color = disableKinfe;
        }
    }

    void LevelCounterControl()
    {
        // currentLevel is zero-based, so level 0 is shown as Stage 1.
        SetString(txtLevelCounter, "Stage " + (KnifeControl.Instance.currentLevel + 1));
    }

    public void InitListLevel()
    {
        for (int i = 0; i < listLevelsBuffer.Count; i++)
        {
            if (listLevelsBuffer[i])
            {
                Destroy(listLevelsBuffer[i].gameObject);
            }
        }

        listLevelsBuffer = new List<DataLevelUIGamaplay>();

        // Builds four normal markers with ids 0 to 3, then one boss marker with id 4. The break
        // ends the loop after the boss marker.
        for (int i = 0; i < 5; i++)
        {
            if (i < 4)
            {
                GameObject buff = Instantiate(prefabNativeLevel, contentLevels);
                DataLevelUIGamaplay dataBuff = buff.GetComponent<DataLevelUIGamaplay>();
                dataBuff.saveIDlevel = i;
                listLevelsBuffer.Add(dataBuff);
             
             

            }
            else
            {
                GameObject buff = Instantiate(prefabBossLevel, contentLevels);
                DataLevelUIGamaplay dataBuff = buff.GetComponent<DataLevelUIGamaplay>();
                dataBuff.saveIDlevel = i;
                listLevelsBuffer.Add(dataBuff);
                break;
            }
        }
        ReCheckLevels();
    }

    public void ReCheckLevels()
    {
        for (int i = 0; i < listLevelsBuffer.Count; i++)
        {
            // Markers up to currentStep are selected and the first later one is disabled. The loop
            // stops there and leaves any further markers as they were. For example, a currentStep
            // of 1 selects 0 and 1 and disables 2.
            if (KnifeControl.Instance.currentStep >= i)
            {
                listLevelsBuffer[i].Selected();
            }
            else
            {
                listLevelsBuffer[i].Disable();
                break;
            }
        }
    }
}
