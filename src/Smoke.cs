/*
 * Destroys its GameObject the set number of seconds after Start.
 */
using UnityEngine;

public class Smoke : MonoBehaviour
{
    [SerializeField]
    private float _autoDestroySec;    

    void Start()
    {
        Destroy(gameObject, _autoDestroySec);
    }
}
