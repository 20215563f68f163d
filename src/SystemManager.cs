/*
 * Caps the frame rate and loads save data at startup, then writes the data whenever the app is
 * paused.
 */
using UnityEngine;

public class SystemManager : MonoBehaviour
{
    private void Awake()
    {
        // 60FPSに固定
        QualitySettings.vSyncCount = 0;
        // Unity ignores targetFrameRate while vSyncCount is nonzero, so vSync is turned off first.
        Application.targetFrameRate = 60;

        Singleton<SaveManager>.I.Read();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Singleton<SaveManager>.I.Write();
        }
    }
}
