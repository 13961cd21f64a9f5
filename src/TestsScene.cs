using UnityEngine;

/// <summary>
/// Lists the practice tests. A test opens in PracticeTest unless it is still locked.
/// </summary>
public class TestsScene : MonoBehaviour
{
    private SceneController sceneController;
    private DataController dataController;

    private void Start()
    {
        sceneController = FindObjectOfType<SceneController>();
        dataController = FindObjectOfType<DataController>();
    }

    public void StartTest(int test)
    {
        // A locked test does nothing. PracticeTest unlocks the next one when a test is finished.
        if (dataController.dataResults.PracticeTests[test].levelStatus != TestData.LevelStatus.Locked)
        {
            dataController.CurrentTest = test;
            sceneController.GoFade("PracticeTest");
        }
    }

    public void GoHome()
    {
        sceneController.GoFade("HomeScene");
    }
}
