/*
 * Holds the knife catalog and bank values as a singleton; Awake numbers each knife by its list
 * index, which DataKnifeUI uses to index listKnife.
 */
using UnityEngine;
using System.Collections.Generic;
using SYSAZA;

public class Database : MonoBehaviourSingleton<Database>
{
    public List<DataKnife> listKnife = new List<DataKnife>();

    public List<int> listBank = new List<int>();

    private void Awake()
    {
        for (int i = 0; i < listKnife.Count; i++)
            listKnife[i].id = i;
    }
}

[System.Serializable]
public class DataKnife
{
    public int id;
    public bool buy;
    public GameObject prefab;
    public int cost = 10;
}
