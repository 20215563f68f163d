/*
 * Creates effect instances by name.
 */
using UnityEngine;

public class EffectManager : SingletonMonoBehaviour<EffectManager> {
    [SerializeField]
    private GameObject _smoke;

    /// <summary>
    /// Only "Smoke" is known. Any other name, or an unset prefab, returns null.
    /// </summary>
    public GameObject Create(string name)
    {
        GameObject targetPrefabs = null;
        if (name == "Smoke")
        {
            targetPrefabs = this._smoke;
        }

        if (targetPrefabs != null)
        {
            return Instantiate(this._smoke);            
        }
        
        return null;
    }
}
