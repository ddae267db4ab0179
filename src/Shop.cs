/*
 * Shop window that lists every knife in the Database as a DataKnifeUI row and applies purchases.
 * Initialization applies the saved knife skin, and each Open rebuilds the rows. Buy acts on the
 * public idBuy: it marks that knife bought, deducts its cost, makes it current, saves the profile,
 * reskins the knife and rebuilds the rows so the current marker moves.
 */
using System.Collections.Generic;
using UnityEngine;
using SYSAZA.UI;
using SYSAZA;

public class Shop : WindowControl
{

    public override void Initialization(WindowManager _windowManager)
    {
        base.Initialization(_windowManager);
        // The saved profile index picks both the applied skin and the row marked current, so it
        // must lie within listKnife.
        currentIdKnife = Globals.Instance.coreProfile.currentKnife;
        KnifeControl.Instance.SetSkin(Database.Instance.listKnife[currentIdKnife].prefab);
    }

    public override void Open()
    {
        base.Open();
        InitList();
    }

    public Transform contentList;
    public GameObject prefabKnife;

    public int currentIdKnife;

    public void InitList()
    {
        // Old rows are destroyed before rebuilding so that reopening does not stack duplicates;
        // the null check skips rows already destroyed.
        for (int i = 0; i < listKnifeUI.Count; i++)
        {
            if (listKnifeUI[i])
                Destroy(listKnifeUI[i].gameObject);
        }
        listKnifeUI = new List<DataKnifeUI>();
        for (int i = 0; i < Database.Instance.listKnife.Count; i++)
        {
            GameObject instantiateObject = Instantiate(prefabKnife, contentList);
            bool isCurrent = false;
            if (currentIdKnife == i)
                isCurrent = true;
            DataKnifeUI dataKnifeUI = instantiateObject.GetComponent<DataKnifeUI>();
            // The row's icon is taken from the knife prefab's SpriteRenderer, which every prefab
            // must have; the current flag compares list position, not the id field.
            dataKnifeUI.Initialization(Database.Instance.listKnife[i].buy, Database.Instance.listKnife[i].cost, Database.Instance.listKnife[i].id, this, Database.Instance.listKnife[i].prefab.GetComponent<SpriteRenderer>().sprite, isCurrent);
            listKnifeUI.Add(dataKnifeUI);
        }
    }
    public List<DataKnifeUI> listKnifeUI = new List<DataKnifeUI>();



    public int idBuy;



    public void Buy()
    {
        Database.Instance.listKnife[idBuy].buy = true;

        Globals.Instance.coreProfile.money -= Database.Instance.listKnife[idBuy].cost;
        currentIdKnife = idBuy;
        Globals.Instance.coreProfile.currentKnife = idBuy;
        // Save runs after both profile fields change, so the purchase and the selection persist
        // together.
        Globals.Instance.Save();
        KnifeControl.Instance.SetSkin(Database.Instance.listKnife[idBuy].prefab);
        InitList();
        Core.Instance.CoreAudio.PlayOneShot(SYSAZA.Audio.CoreAudio.DataSound.TType.Buy);
    }
}
