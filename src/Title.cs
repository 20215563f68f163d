/*
 * Title screen handler whose OnStart loads the scene named Main.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Title : MonoBehaviour
{
    void Start()
    {
    }
 
    public void OnStart()
    {
        SceneManager.LoadScene("Main");
    }
}
