/*
 * Checks the data helpers apart from the screen flow: cloning questions and answers, slicing the
 * question array with SubArray, and shuffling questions and answer buttons. Each test starts a
 * Player only to reach the loaded question data. Shuffles are checked by sorting both arrays the
 * same way, so order may change but no item may be lost or doubled.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DataTests
{
    [Fact]
    public void ClonesCopyAndShufflesKeepEveryItem()
    {
        Player player = new Player();
        QuestionData question = player.Game.Data.questionData[0];

        QuestionData clone = question.Clone();
        Assert.Equal(question.TxtQuestion, clone.TxtQuestion);
        Assert.NotSame(question.Answers, clone.Answers);
        AnswerData answer = question.Answers[1].Clone();
        // Answer index 1 of the first question is expected to be correct, and the tuple checks
        // text and flag in one assertion.
        Assert.Equal((question.Answers[1].TxtAnswer, true), (answer.TxtAnswer, answer.IsCorrect));
        Assert.NotEqual(question.Answers[1], answer);
        // SubArray(2, 3) is start index 2 and length 3, so it must equal the LINQ Skip(2).Take(3)
        // slice.
        Assert.Equal(player.Game.Data.questionData.Skip(2).Take(3), player.Game.Data.questionData.SubArray(2, 3));

        GameObject scripts = new GameObject("scripts");
        QuestionData[] questions = player.Game.Data.questionData.ToArray();
        scripts.AddComponent<GameController>().ShuffleQuestions(questions);
        Assert.Equal(player.Game.Data.questionData.OrderBy(q => q.TxtQuestion), questions.OrderBy(q => q.TxtQuestion));
        Button[] buttons = { scripts.AddComponent<Button>(), scripts.AddComponent<Button>(), scripts.AddComponent<Button>() };
        Button[] shuffled = buttons.ToArray();
        scripts.AddComponent<PracticeTest>().ShuffleAnswers(shuffled);
        // Buttons have no natural order, so both arrays are sorted by hash code to compare them as
        // multisets.
        Assert.Equal(buttons.OrderBy(b => b.GetHashCode()), shuffled.OrderBy(b => b.GetHashCode()));
    }

    [Fact]
    public void DeepCloneIsSeparateAndSubArrayPastTheEndThrows()
    {
        Player player = new Player();
        QuestionData question = player.Game.Data.questionData[0];

        QuestionData copy = player.Game.Data.DeepClone(question);
        // Only the text after the first colon of ToString is compared, so whatever precedes it may
        // differ.
        Assert.Equal(question.ToString().Split(':', 2)[1], copy.ToString().Split(':', 2)[1]);
        copy.Answers[0].TxtAnswer = "changed";
        Assert.NotEqual("changed", question.Answers[0].TxtAnswer);
        // Start 10 with length 20 runs past the end of the question array and must raise
        // ArgumentException or a subclass.
        Assert.ThrowsAny<ArgumentException>(() => player.Game.Data.questionData.SubArray(10, 20));
    }
}
