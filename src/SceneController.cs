/*
 * Scene switcher that survives scene loads, opens HomeScene at start, and hands scene changes to
 * Initiate.Fade with a fixed color.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(gameObject); 
        SceneManager.LoadScene("HomeScene");
    }

        public void GoFade(string scene)
        {
            //Fade animation
            Initiate.Fade(scene, new Color32(250, 250, 250, 255), 1.0f);
        }
}
