/*
 * Plays the quiz screens through a Player: opening tests, answering in practice, timed and
 * mistakes modes, and the ads around them. Player.Answer finds the question by its text on screen
 * and taps the first answer whose correctness matches, so question texts must be unique. Question
 * status, level status, missed questions and PracticingDone are read back from the game after the
 * taps, and setup hooks change results or data before boot.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
    [Fact]
    public void AnUnlockedTestOpensOnItsFirstQuestion()
    {
        Player player = new Player();

        Assert.Contains("=== Tests ===", player.Do("tap btnStart"));
        Assert.Contains("txtQuestion: What is the capital city of Canada?", player.Do("tap btnTest1"));
    }

    [Fact]
    public void LockedTestAndEmptyMistakesStayShut()
    {
        // A fresh TestData as the second entry is expected to be locked, so tapping Test 2 stays
        // on the Tests screen.
        Player player = new Player(game => game.Results.PracticeTests = new[] { game.Results.PracticeTests[0], new TestData() });

        Assert.Contains("=== Tests ===", player.Do("tap btnStart", "tap btnTest2"));
        // With no missed questions the mistakes page starts nothing and home stays up.
        Assert.Contains("=== HomeScene ===", player.Do("tap btnBack", "swipe next", "swipe next", "tap btnStart"));
    }

    [Fact]
    public void PracticeAnswersColourTheSliderAndQuitGoesHome()
    {
        Player player = new Player();
        player.Do("tap btnStart", "tap btnTest1");

        // A wrong answer reveals the correct one, here index 1, and colours the first slider cell.
        string screen = player.Answer(false);
        Assert.Contains("panelStatus/txtTitle: Incorrect", screen);
        Assert.Contains("panelAnswers/1 #2ECC71 (off)", screen);
        Assert.Contains("panelSlider/0 #E74C3C", screen);
        Assert.Contains("btnNext/Text: Master <size=42><color=#00395EFF>20</color>", screen);
        // The next question has not been answered yet, so its status reads New.
        Assert.Contains("panelStatus/txtTitle: New", player.Do("tap btnNext"));
        Assert.Contains("panelStatus/txtTitle: Correct", player.Answer(true));
        Assert.Contains("=== HomeScene ===", player.Do("tap btnNext", "tap btnQuit"));
    }

    [Fact]
    public void MissedQuestionsComeBackOnceAndFinishingUnlocksTheNextTest()
    {
        // With only two tests, finishing the first unlocks the second but does not yet set
        // PracticingDone.
        Player player = new Player(game => game.Results.PracticeTests = new[] { game.Results.PracticeTests[0], new TestData() });
        TestData test = player.Game.Results.PracticeTests[0];
        player.Do("tap btnStart", "tap btnTest1");

        player.Answer(false);
        Assert.Equal(TestData.questionStatus.NeedPractice, test.questions[0]);
        // Questions 2 to 20 are answered right, leaving only the first, missed, question for
        // review.
        for (int i = 1; i < 20; i++)
        {
            player.Do("tap btnNext");
            player.Answer(true);
        }
        // The missed question returns under Reviewing, and missing it again must not add a second
        // entry to MissedQuestions.
        Assert.Contains("panelStatus/txtTitle: Reviewing", player.Do("tap btnNext"));
        player.Answer(false);
        Assert.Single(player.Game.Results.MissedQuestions);
        player.Do("tap btnNext");
        // A right answer on its next return completes the test and moves its status from
        // NeedPractice to Practiced.
        Assert.Contains("You just unlocked next level!", player.Answer(true));
        Assert.Equal(TestData.questionStatus.Practiced, test.questions[0]);

        Assert.Contains("=== Tests ===", player.Do("tap btnNext"));
        Assert.Equal(TestData.LevelStatus.Complete, test.levelStatus);
        Assert.Equal(TestData.LevelStatus.Unlocked, player.Game.Results.PracticeTests[1].levelStatus);
        Assert.False(player.Game.Results.PracticingDone);
    }

    [Fact]
    public void FinishingTheLastTestShowsTheRatingScreenAtHome()
    {
        // With the default data, answering all 20 questions of Test 1 right finishes the last
        // test, so home opens on the rating page.
        Player player = new Player();
        player.Do("tap btnStart", "tap btnTest1");
        player.Answer(true);
        for (int i = 1; i < 20; i++)
        {
            player.Do("tap btnNext");
            player.Answer(true);
        }

        Assert.Contains("panelDetail/txtTitle: Enjoying", player.Do("tap btnNext", "tap btnBack"));
        Assert.True(player.Game.Results.PracticingDone);
    }

    [Fact]
    public void TimedQuizShufflesTwentyQuestionsAndRunsAClock()
    {
        // Adding an "Again: " copy of every question doubles the bank, so 20 distinct texts that
        // include a copy show the draw spans the whole bank.
        Player player = new Player(game => game.Data.questionData = game.Data.questionData
            .Concat(game.Data.questionData.Select(q => new QuestionData("Again: " + q.TxtQuestion, q.Answers))).ToArray());
        string screen = player.Do("swipe next", "tap btnStart", "tap btnTimed");
        // The timed quiz starts its clock at 29:59 and has no Next button; tapping an answer moves
        // on by itself.
        Assert.Contains("btnTimer/Text: 29:59", screen);
        Assert.DoesNotContain("btnNext", screen);

        string[] seen = new string[20];
        for (int i = 0; i < 20; i++)
        {
            Assert.Contains("txtQuestionCounter: " + (i + 1) + "/20", player.Screen);
            // Matching the whole line, text plus newline, keeps a text that prefixes another from
            // being picked.
            seen[i] = player.Game.Data.questionData.First(q => player.Screen.Contains("txtQuestion: " + q.TxtQuestion + "\n")).TxtQuestion;
            player.Do("tap panelAnswers/0");
        }
        Assert.Equal(20, seen.Distinct().Count());
        Assert.Contains(seen, text => text.StartsWith("Again: "));
        // Sixty seconds put the clock in minute 28; 1800 more run it to 00:00 and switch the
        // answers off.
        Assert.Contains("btnTimer/Text: 28:", player.Do("wait 60"));
        screen = player.Do("wait 1800");
        Assert.Contains("btnTimer/Text: 00:00", screen);
        Assert.Contains("panelAnswers/0 #FFFFFF (off)", screen);
    }

    [Fact]
    public void PracticeModeCountsAnswersAndMovesBothWays()
    {
        Player player = new Player();
        player.Do("swipe next", "tap btnStart");

        // Practice mode counts right and wrong answers, and question 2 has its correct answer at
        // index 2.
        Assert.Contains("btnAnsweredRight/Text: 1", player.Answer(true));
        Assert.Contains("txtQuestionCounter: 2/20", player.Do("tap btnNext"));
        string screen = player.Answer(false);
        Assert.Contains("btnAnsweredWrong/Text: 1", screen);
        Assert.Contains("panelAnswers/2 #2ECC71 (off)", screen);
        // Going back to question 1 disables Prev and makes its answers tappable again.
        Assert.Contains("txtQuestionCounter: 1/20", player.Do("tap btnPrev"));
        Assert.Contains("btnPrev #FFFFFF (off)", player.Screen);
        Assert.Contains("panelAnswers/2 #FAFAFA (tap)", player.Screen);
        // After Next then Quit the screen shows question 1 again, and Prev from there stays on
        // 1/20.
        screen = player.Do("tap btnNext", "tap btnQuit");
        Assert.Contains("txtQuestionCounter: 1/20", screen);
        Assert.Contains("panelAnswers/2 #FAFAFA (tap)", screen);
        Assert.Contains("txtQuestionCounter: 1/20", player.Do("tap btnPrev"));
    }

    [Fact]
    public void MistakesComeRoundUntilEachIsAnsweredRight()
    {
        // With two missed questions, a wrong answer keeps the count at 2 and each right answer
        // lowers it until the finish message.
        Player player = new Player(game => game.Results.MissedQuestions.AddRange(game.Data.questionData.Take(2)));
        player.Do("swipe next", "swipe next", "tap btnStart");

        Assert.Contains("<color=#00395EFF>2</color>", player.Answer(false));
        player.Do("tap btnNext");
        Assert.Contains("<color=#00395EFF>1</color>", player.Answer(true));
        player.Do("tap btnNext");
        Assert.Contains("No more question! Nice job :)", player.Answer(true));
        Assert.Contains("=== HomeScene ===", player.Do("tap btnNext"));
        Assert.Empty(player.Game.Results.MissedQuestions);
    }

    [Fact]
    public void AdsShowABannerAndReplaceAClosedInterstitial()
    {
        Player player = new Player();
        player.Do("tap btnStart", "tap btnTest1");
        // Opening a test loads a banner; quitting shows the interstitial, and closing it loads
        // another, so the load message appears twice.
        Assert.Contains("HandleAdLoaded event received", player.Log);

        player.Do("tap btnQuit");
        Assert.Contains("HandleInterstitialClosed event received", player.Log);
        AdmobAds ads = Object.FindObjectOfType<AdmobAds>();
        Assert.True(ads.interstitialShowed);
        Assert.True(ads.interstitialLoaded);
        Assert.Equal(2, player.Log.Split("HandleInterstitialLoaded").Length - 1);
    }

    [Fact]
    public void FailedAdLoadsAskAgain()
    {
        Player player = new Player();
        AdmobAds ads = Object.FindObjectOfType<AdmobAds>();

        // Calling the failure handlers directly: showing an unloaded interstitial requests a new
        // one instead of showing, and a failed banner load is tried again.
        ads.HandleInterstitialFailedToLoad(null, new GoogleMobileAds.Api.AdFailedToLoadEventArgs { Message = "no fill" });
        Assert.False(ads.interstitialLoaded);
        ads.ShowInterstitial();
        Assert.True(ads.interstitialLoaded);
        Assert.DoesNotContain("HandleInterstitialClosed", player.Log);
        ads.HandleOnAdFailedToLoad(null, new GoogleMobileAds.Api.AdFailedToLoadEventArgs { Message = "no fill" });
        Assert.Contains("HandleAdLoaded event received", player.Log);
    }

    [Fact]
    public void AnswerButtonShowsAnAnswerAndChecksIt()
    {
        Player player = new Player();
        player.Do("swipe next", "tap btnStart");
        AnswerButton button = Object.FindObjectOfType<AnswerButton>();

        // Setup writes the answer text onto the first answer button and sets isCorrect from it.
        button.Setup(new AnswerData("Ottawa", true));
        Assert.Contains("panelAnswers/0/Text: Ottawa", player.Game.Screen());
        Assert.True(button.isCorrect);
        Assert.Contains("btnAnsweredWrong/Text: 1", player.Do("tap panelAnswers/0"));
    }
}
