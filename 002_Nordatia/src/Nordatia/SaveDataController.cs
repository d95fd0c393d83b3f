/*
 * Keeps one SaveData object in memory for the whole game and writes it to disk. The first
 * SaveDataController to wake becomes the static instance, loads the data and survives scene loads,
 * while later copies destroy themselves. Static helpers read level entries from that data, keep an
 * int key/value store on it, and write it to one binary file under the persistent data path. Reads
 * use the cached saveDataPersistent. SaveData writes the file and replaces the cache, and among
 * the helpers only SetPlayerPrefValue saves on its own.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;


namespace Nordatia
{
    public class SaveDataController : MonoBehaviour
    {
        public static SaveDataController saveDataCOntroller;
        /// <summary>
        /// The cached data. The pref helpers read this field directly rather than through
        /// GetSaveData, so it must already be loaded, by Awake or by an earlier GetSaveData call.
        /// </summary>
        public static SaveData saveDataPersistent;

        public void Awake()
        {
            // Only the first instance keeps its GameObject; any later one is destroyed, so the
            // static field never changes once set.
            if (saveDataCOntroller == null)
            {
                saveDataCOntroller = this;

                saveDataPersistent = GetSaveData();

                DontDestroyOnLoad (gameObject);

            }
            else
            {
                Destroy(gameObject);
            }
        }

        public static SaveData GetSaveData()
        {
            // Loads lazily: the file is read only on the first call, and later calls return the
            // cached object.
            if (saveDataPersistent == null)
            {
                saveDataPersistent = LoadData();
                return saveDataPersistent;
            }
            else
            {
                return saveDataPersistent;
            }
        }

        public static LevelSavedProperties GetGivenLevelData(int currentLevelNumber)
        {
            // Level numbers start at 1 while dictionary keys start at 0, so level 1 uses key 0.
            currentLevelNumber--;
            LevelSavedProperties _levelSavedProperties = new LevelSavedProperties();
            if (!GetSaveData().GetLevelPropDictionary().ContainsKey(currentLevelNumber))
            {
                // A missing level is created as locked, and the object returned by
                // CreateLevelProperties is the one given back.
                _levelSavedProperties.isLevelLocked = true;
                _levelSavedProperties = GetSaveData().CreateLevelProperties(currentLevelNumber, _levelSavedProperties);
            }
            else
            {
                _levelSavedProperties = GetSaveData().GetLevelProperties(currentLevelNumber);
            }
            return _levelSavedProperties;
        }

        public static bool IsGivenLevelAvail(int lvlNum)
        {
            // The same one-based shift applies here; level 3 checks key 2.
            lvlNum--;

            return GetSaveData().GetLevelPropDictionary().ContainsKey(lvlNum);
        }

        public static double SetAndGetTotalTime()
        {
            // Updates only the cached copy; nothing is written to disk until SaveData is called.
            saveDataPersistent.totalGameTime = TotalGameTime.totalGameTime.TotalGamePlayTime;
            return saveDataPersistent.totalGameTime;
        }

        public static void SaveData(SaveData sd)
        {
            BinaryFormatter bf = new BinaryFormatter();
            if (!Directory.Exists(Application.persistentDataPath + "/Saves"))
            {
                Directory.CreateDirectory(Application.persistentDataPath + "/Saves");
            }

            // File.Create overwrites any existing file, and the whole object is serialized again.
            FileStream file = File.Create(Application.persistentDataPath + "/Saves/PlayerStats.gd");

            bf.Serialize(file, sd);
            file.Close();
            //Load the data persistent var
            saveDataPersistent = sd;

        }

        public static SaveData LoadData()
        {
            BinaryFormatter bf = new BinaryFormatter();
            if (!Directory.Exists(Application.persistentDataPath + "/Saves"))
            {
                // With no Saves folder, a fresh SaveData is returned and nothing is written.
                return new SaveData();

            }
            //Open the save file if it exists, deserialize it and return it
            if (File.Exists(Application.persistentDataPath + "/Saves/PlayerStats.gd"))
            {
                FileStream filee = File.Open(Application.persistentDataPath + "/Saves/PlayerStats.gd", FileMode.Open);
                SaveData PlayerProfile = (SaveData)bf.Deserialize(filee);
                filee.Close();
                return PlayerProfile;
            }
            else
            {
                //If no file is found just create a new file and serialize it 
                SaveData(new SaveData());

                // After the default is written, it is read back from disk so the caller gets the
                // deserialized copy; SaveData has already placed the written object in the cache.
                FileStream file = File.Open(Application.persistentDataPath + "/Saves/PlayerStats.gd", FileMode.Open);
                SaveData PlayerProfile = (SaveData)bf.Deserialize(file);
                file.Close();
                return PlayerProfile;
            }

        }
        #region THIS NEW REGION IS FOR PLAYERPREF
        public static int GetPlayPrefValue(string key, int defaultValue = 0)
        {
            // The dictionary is created on first use when the loaded data has none.
            if (saveDataPersistent.PlayPrefSaveData == null)
            {
                saveDataPersistent.PlayPrefSaveData = new Dictionary<string, int>();
            }

            if (saveDataPersistent.PlayPrefSaveData.ContainsKey(key))
            {
                return saveDataPersistent.PlayPrefSaveData[key];
            }
            else
            {
                // A missing key is stored with the default but stays only in memory until the next
                // save.
                saveDataPersistent.PlayPrefSaveData.Add(key, defaultValue);

                return saveDataPersistent.PlayPrefSaveData[key];
            }
        }
        public static bool HasKeyPlayerPref(string key)
        {
            if (saveDataPersistent.PlayPrefSaveData.ContainsKey(key))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static void SetPlayerPrefValue(string key, int value)
        {
            if (saveDataPersistent.PlayPrefSaveData == null)
            {
                saveDataPersistent.PlayPrefSaveData = new Dictionary<string, int>();
            }

            if (saveDataPersistent.PlayPrefSaveData.ContainsKey(key))
            {
                saveDataPersistent.PlayPrefSaveData[key] = value;
            }
            else
            {
                saveDataPersistent.PlayPrefSaveData.Add(key, value);
            }

            // Every set writes the entire save file.
            SaveData(saveDataPersistent);
        }
        #endregion
    }
}
