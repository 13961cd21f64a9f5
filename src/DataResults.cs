/*
 * Asset holding the launch count, ad, rating and practice flags, practice test results and the
 * missed-question list that ChallengeBank drills and shrinks.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DataResults")]
public class DataResults : ScriptableObject
{
    public int TimesLaunched;
    public bool RemoveAds;
    public bool RatingDone;
    public bool PracticingDone;
    public TestData[] PracticeTests;
    public bool FirstTime = true;
    public List<QuestionData> MissedQuestions = new List<QuestionData>();
}
