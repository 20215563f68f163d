/*
 * Keeps one SaveData in memory and stores it as JSON in the persistent data path. Counters changed
 * elsewhere are written to the file only when Write is called.
 */
using System.IO;
using UnityEngine;

public class SaveManager : Singleton<SaveManager> {
    private SaveData _saveData = new SaveData();

    public SaveData Data
    {
        get { return _saveData; }
    }

    public void Write()
    {
        string path = Path.Combine(Application.persistentDataPath, "SaveData.json");
        string str = JsonUtility.ToJson(_saveData);
        File.WriteAllText(path, str);
    }

    /// <summary>
    /// Without a file, the current data stays. Otherwise the object is replaced, so Data must be
    /// read again after this call.
    /// </summary>
    public void Read()
    {
        string path = Path.Combine(Application.persistentDataPath, "SaveData.json");
        if (File.Exists(path))
        {
            string str = File.ReadAllText(path);
            _saveData = JsonUtility.FromJson<SaveData>(str);
        }
    }
}
