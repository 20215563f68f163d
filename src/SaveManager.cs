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
        // Reads and writes straight at the persistent data folder path itself, not at a file
        // inside it.
        string path = Application.persistentDataPath;
        string str = JsonUtility.ToJson(_saveData);
        File.WriteAllText(path, str);
    }

    public void Read()
    {
        string path = Application.persistentDataPath;
        if (File.Exists(path))
        {
            string str = File.ReadAllText(path);
            _saveData = JsonUtility.FromJson<SaveData>(str);
        }
    }
}
