/*
 * Keeps this object across scene loads, then loads build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DDOL : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        SceneManager.LoadScene(1);
    }
}
