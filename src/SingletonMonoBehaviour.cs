using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
    private static T _instance;

    public static T I
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance != null)
        {
           // Only the duplicate component is removed, and its GameObject stays.
           Destroy(this);
           return;
        }

        _instance = GetComponent<T>();
    }
}
