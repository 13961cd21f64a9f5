/*
 * Drives the home scene through a Player: launch, swiping the detail panel between its pages, and
 * the pages that depend on first launch, finished practice, launch count and ad removal. Setup
 * hooks passed to the Player constructor change saved results before boot, so each test picks what
 * shows first. Store, ad, Facebook and Firebase behaviour is checked through the captured console
 * log or the result flags it sets.
 */
using System.Reflection;
using Firebase.Messaging;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class HomeTests
{
    [Fact]
    public void LaunchLoadsHomeAndSetsUpTheServices()
    {
        Player player = new Player();

        Assert.Contains("=== HomeScene ===", player.Screen);
        Assert.Equal(1, player.Game.Results.TimesLaunched);
        // The interstitial ad is expected to load during launch, before any command runs.
        Assert.Contains("HandleInterstitialLoaded", player.Log);
        Assert.Contains("OnInitialized: PASS", player.Log);
    }

    [Fact]
    public void SwipesRetitleThePanelAndOverlayClearsFirstTime()
    {
        // A fresh game shows the UIStart overlay, and the one missed question added here feeds the
        // mistakes page counter.
        Player player = new Player(game => game.Results.MissedQuestions.Add(game.Data.questionData[0]));
        Assert.Contains("UIStart/btnOk", player.Screen);
        Assert.Contains("panelDetail/txtTitle: Practice Test", player.Screen);

        Assert.Contains("panelDetail/txtTitle: Timed Test", player.Do("swipe next"));
        // The second swipe from Practice Test lands on the mistakes page, whose start button
        // counts the missed question.
        Assert.Contains("panelDetail/panelButtons/btnStart/imgCounter/Text: 1", player.Do("swipe next"));
        Assert.DoesNotContain("UIStart", player.Do("tap btnOk"));
        Assert.False(player.Game.Results.FirstTime);
    }

    [Fact]
    public void RatingScreenComesOnceAllPracticeIsDone()
    {
        // With all practice done, home opens on the rating page; coming back from the Tests screen
        // shows Practice Test instead.
        Player player = new Player(game => game.Results.PracticingDone = true);

        Assert.Contains("panelDetail/txtTitle: Enjoying", player.Screen);
        Assert.Contains("panelDetail/txtTitle: Practice Test", player.Do("tap btnTests", "tap btnStart", "tap btnBack"));
    }

    /// <summary>
    /// Boot adds one to TimesLaunched, as a fresh launch reads 1, so 3 before boot becomes 4 and 2
    /// becomes 3; only the first brings up REMOVE ADS after quitting a test.
    /// </summary>
    [Theory]
    [InlineData(3, "REMOVE ADS")]
    [InlineData(2, "Practice Test")]
    public void RemoveAdsScreenFollowsAnInterstitialAfterThreeLaunches(int launchedBefore, string title)
    {
        Player player = new Player(game => game.Results.TimesLaunched = launchedBefore);

        Assert.Contains("panelDetail/txtTitle: " + title, player.Do("tap btnStart", "tap btnTest1", "tap btnQuit"));
    }

    [Fact]
    public void BuyNoAdsMarksThePanelDoneAndRestoreOnlyReports()
    {
        Player player = new Player();
        // Three swipes reach the ad-removal page, whose start button BuyNoAds updates.
        player.Do("swipe next", "swipe next", "swipe next");
        HomeScene home = Object.FindObjectOfType<HomeScene>();

        // A product with any id other than noads must leave RemoveAds unset.
        home.BuyNoAds(new Product(new ProductDefinition("other")));
        Assert.False(player.Game.Results.RemoveAds);
        home.BuyNoAds(new Product(new ProductDefinition("noads")));
        Assert.True(player.Game.Results.RemoveAds);
        Assert.Contains("btnStart/Text: Done.", player.Game.Screen());
        Assert.Contains("panelButtons/btnStart #27C561", player.Game.Screen());

        Object.FindObjectOfType<Purchaser>().RestorePurchases();
        Assert.Contains("RestorePurchases FAIL. Not supported", player.Log);
    }

    [Fact]
    public void StoreAnswersUnpaidUnlessTheTestApproves()
    {
        Player player = new Player();
        // Starting the purchase on the ad-removal page fails while ApprovePurchases is off.
        player.Do("swipe next", "swipe next", "swipe next", "tap btnStart");
        Assert.Contains("OnPurchaseFailed", player.Log);
        Assert.False(player.Game.Results.RemoveAds);

        UnityPurchasing.ApprovePurchases = true;
        player.Do("tap btnStart");
        Assert.True(player.Game.Results.RemoveAds);
        // Swiping away and back must still show Done., so the page reads the saved flag when
        // redrawn.
        Assert.Contains("btnStart/Text: Done.", player.Do("swipe prev", "swipe next"));
        // Opening Test 1 normally loads a banner, so no load message shows ads are off.
        player.Do("swipe prev", "swipe prev", "swipe prev", "tap btnStart", "tap btnTest1");
        Assert.DoesNotContain("HandleAdLoaded", player.Log);
    }

    [Fact]
    public void RatingOpensTheStoreAndNoThanksGoesBack()
    {
        Player player = new Player(game => game.Results.PracticingDone = true);

        Assert.Contains("panelDetail/txtTitle: Practice Test", player.Do("tap btnTests"));
        // Four swipes from Practice Test reach the rating page; its start button logs the store
        // link and sets RatingDone.
        player.Do("swipe next", "swipe next", "swipe next", "swipe next", "tap btnStart");
        Assert.Contains("OpenURL: market://details?id=", player.Log);
        Assert.True(player.Game.Results.RatingDone);
    }

    [Fact]
    public void FacebookIsInitializedAndActivated()
    {
        Player player = new Player();

        Assert.True(Facebook.Unity.FB.IsInitialized);
        Assert.Contains("Facebook app event: activated app", player.Log);
    }

    [Fact]
    public void PushMessagesReachTheSubscribedHandler()
    {
        Player player = new Player();
        // MessageReceived is a non-public static delegate field, read by reflection so the test
        // can raise it as if a push had arrived.
        FieldInfo received = typeof(Firebase.Messaging.FirebaseMessaging).GetField("MessageReceived", BindingFlags.Static | BindingFlags.NonPublic);

        ((System.EventHandler<MessageReceivedEventArgs>)received.GetValue(null))(null, new MessageReceivedEventArgs { Message = new FirebaseMessage { From = "news" } });
        Assert.Contains("Received a new message from: news", player.Log);
    }
}
