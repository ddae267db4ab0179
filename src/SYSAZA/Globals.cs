/*
 * Holds the player's profile and world time, advances the time every frame, and saves both, with
 * the knives' bought flags, to save.json in the persistent data folder. Awake restores them when
 * that file exists; otherwise the field defaults stay. Save writes the current state back over the
 * file. The bought flags are matched to Database.Instance.listKnife by position, so that list must
 * keep its order between a save and the next load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SYSAZA.Utility;
using UnityEngine;

namespace SYSAZA
{
    /// <summary>
    /// The player's profile and timers, loaded on Awake and saved as JSON in the persistent data folder.
    /// </summary>
    public class Globals : MonoBehaviourSingleton<Globals>
    {
        [Serializable]
        private class SaveData
        {
            public CoreProfile coreProfile;
            public CoreWorldTime coreWorldTime;
            public List<bool> listBuy = new List<bool>();
        }

        [Header("Data")]
        public CoreProfile coreProfile = new CoreProfile();
        public CoreWorldTime coreWorldTime = new CoreWorldTime();

        private string PathSave()
        {
            return Path.Combine(Application.persistentDataPath, "save.json");
        }

        private void Awake()
        {
            if (!File.Exists(PathSave()))
                return;
            SaveData data = JsonUtility.FromJson<SaveData>(File.ReadAllText(PathSave()));
            coreProfile = data.coreProfile;
            coreWorldTime = data.coreWorldTime;
            for (int i = 0; i < data.listBuy.Count; i++)
                Database.Instance.listKnife[i].buy = data.listBuy[i];
        }

        private void Update()
        {
            coreWorldTime.CoreUpdate();
        }

        public void Save()
        {
            SaveData data = new SaveData();
            data.coreProfile = coreProfile;
            data.coreWorldTime = coreWorldTime;
            foreach (DataKnife knife in Database.Instance.listKnife)
                data.listBuy.Add(knife.buy);
            // Creates the folder if it is absent, so the write that follows has somewhere to go on
            // the first save.
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(PathSave(), JsonUtility.ToJson(data));
        }
    }
}
