// Stand-ins for the two Asset Store pieces the scripts call. Initiate.Fade draws no fade: it
// loads the scene. ScreenSwipe holds the home menu's current screen; the host's swipe command
// moves it, as its drag events would.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Initiate
{
    public static void Fade(string scene, Color color, float multiplier)
    {
        SceneManager.LoadScene(scene);
    }
}

public class ScreenSwipe : MonoBehaviour
{
    public int CurrentScreen;

    public void GoToScreen(int screen)
    {
        CurrentScreen = screen;
    }
}
