/*
 * Drives one level prefab. Start picks a random initial spin sign, and each frame the spin speed
 * and direction are eased into directionRotate, which KnifeControl applies to the circle. On
 * completion the level is swapped for its debris, an explosion is spawned and the debris is flung
 * away. Cracks and blots added by knives are kept in listCrack so a restart can clear them.
 */
using System;
using System.Collections.Generic;
using SYSAZA;
using SYSAZA.UI;
using UnityEngine;

public class DataLevel : MonoBehaviour
{
    public enum TMode
    {
        Esay,
        Normal,
        Hard
    }

    [Header("Data")]
    public GameObject prefabExplosion;
    public GameObject prefabExplosionVulcan;
    public GameObject parentDestoy;
    public GameObject mainLevel;
    public List<Rigidbody2D> listPart;
    public List<GameObject> listCrack;
    public List<Knife> listKnife;
    public List<Vulcan> listVulcans;

    [Header("Level Data")]
    public TMode type;
    public bool boss;
    public int maxKnife;
    public bool invertRotate;
    private bool targetInvert;
    [Range(0, 20)]
    public float timeRotateInvers;
    private float curSpeedRotate;
    public float timeDelay;
    private bool delay;
    [Range(50, 500)]
    public float maxSpeedRotate = 150;
    /// <summary>
    /// Fraction of the remaining gap closed each frame; easing from speed 0 toward 150, the first
    /// frame reaches 7.5.
    /// </summary>
    private float lerp = 0.05f;
    [HideInInspector]
    public Vector3 directionRotate;
    private float timer;

    public void Start()
    {
        parentDestoy.SetActive(false);
        // Knives placed in the prefab are collected so DestroyLevel removes them together with the
        // level.
        foreach (Knife currentKnife in GetComponentsInChildren<Knife>())
            listKnife.Add(currentKnife);
        // The integer Range gives 1..99, so values 50..99 pick forward, which is 50 of 99
        // outcomes.
        if (UnityEngine.Random.Range(1, 100) >= 50)
            directionRotate = Vector3.forward;
        else
            directionRotate = Vector3.back;
    }
    private void Update()
    {
        LevelControl();
    }

    public void DestroyLevel(bool vulcan)
    {
        parentDestoy.SetActive(true);
        // Detached so the debris keeps existing after the level object is hidden or destroyed.
        parentDestoy.transform.SetParent(null);
        mainLevel.SetActive(false);
        if (!vulcan)
            Instantiate(prefabExplosion, prefabExplosion.transform.position, Quaternion.identity);
        else
            Instantiate(prefabExplosionVulcan, prefabExplosionVulcan.transform.position, Quaternion.identity);
        Core.Instance.CoreAudio.PlayOneShot(SYSAZA.Audio.CoreAudio.DataSound.TType.Destroy);
        foreach (Knife currentKnife in listKnife)
            Destroy(currentKnife.gameObject);
        foreach (Rigidbody2D curRig in listPart)
        {
            Vector2 dir = new Vector2();
            // The integer overload yields -1 or 0, so each part flies up or up-left with an
            // impulse of 4 to 14.
            dir.x = UnityEngine.Random.Range(-1, 1);
            dir.y = 1;
            curRig.AddForce(dir * UnityEngine.Random.Range(4, 15), ForceMode2D.Impulse);
            Destroy(curRig.gameObject, 3);
        }
    }
    public void RestartCrack()
    {
        foreach (GameObject gm in listCrack)
            Destroy(gm);
        listCrack = new List<GameObject>();
    }
    private void LevelControl()
    {
        // With invertRotate, every timeRotateInvers seconds the speed drops to 0 and the target
        // direction flips; when timeDelay is above 0, the speed then eases to 0 until the timer
        // reaches timeDelay.
        if (invertRotate || (invertRotate && !delay))
        {
            timer += Time.deltaTime;
            if (timer >= timeRotateInvers)
            {
                timer = 0;
                curSpeedRotate = 0;
                targetInvert = !targetInvert;
                if (timeDelay > 0)
                    delay = true;
            }

            if (targetInvert)
                directionRotate = Vector3.Lerp(directionRotate, Vector3.back * curSpeedRotate, lerp);
            else
                directionRotate = Vector3.Lerp(directionRotate, Vector3.forward * curSpeedRotate, lerp);
        }
        else
            directionRotate = Vector3.Lerp(directionRotate, Vector3.forward * curSpeedRotate, lerp);

        if (!delay)
            curSpeedRotate = Mathf.Lerp(curSpeedRotate, maxSpeedRotate, lerp);
        else if (delay && invertRotate)
        {
            curSpeedRotate = Mathf.Lerp(curSpeedRotate, 0, lerp);
            if (timer >= timeDelay)
                delay = false;
        }
    }
}
