using UnityEngine;

/// <summary>
/// Progress in one practice test of 20 questions: a status per question, where the player stopped,
/// and how many are left to master before the next test unlocks.
/// </summary>
[System.Serializable]
public class TestData
{
    public enum questionStatus
    {
        New,
        NeedPractice,
        Practiced
    }

    public enum LevelStatus
    {
        Locked,
        Unlocked,
        Complete
    }

    public questionStatus[] questions = new questionStatus[20];
    public int checkpoint;
    public int remainingQuestions = 20;
    public LevelStatus levelStatus;
}
