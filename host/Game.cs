/*
 * Runs the game's scripts in a console in place of Unity. The constructor clears statics, reads
 * Data.json and DataResults.json, and registers Build as the engine's scene builder; Boot then
 * asks for the Boot scene, whose Managers object gets the two assets. A scene load waits for the
 * next Engine.Frame, which drops the objects not kept and calls Build, so each scene's objects
 * have their serialized fields set by reflection before Awake runs. Command turns a line into a
 * tap, swipe or wait, steps frames until no load is pending, and returns Screen's listing of what
 * is active.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part and no more: loads the Data and DataResults assets, builds each scene's objects
/// as its scene file would, runs frames, and takes the player's taps, swipes and waits.
/// </summary>
public class Game
{
    /// <summary>
    /// Seconds per frame, which Engine.Frame scales by Time.timeScale. A wait of 1 adds 0.1f about
    /// ten times before the float sum passes 1, and Command then always adds at least one more
    /// frame.
    /// </summary>
    public const float FrameTime = 0.1f;

    /// <summary>
    /// Loaded once per Game; Build hands these same objects to each new DataController and
    /// GameController, so what scripts change in them lasts across scenes.
    /// </summary>
    public readonly Data Data;
    public readonly DataResults Results;

    /// <summary>
    /// A missing Data.json or DataResults.json makes File.ReadAllText throw, so no Game is made.
    /// </summary>
    public Game(string assets)
    {
        // Comes first because the engine's lists and the scripts' singletons are static and would
        // otherwise carry over from an earlier Game in the same process.
        ReloadStatics();
        Resources.root = Path.Combine(assets, "Resources");
        // IncludeFields lets System.Text.Json fill public fields, which it skips by default; the
        // converter reads enum values written as names.
        JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };
        Data = JsonSerializer.Deserialize<Data>(File.ReadAllText(Path.Combine(assets, "Data.json")), options);
        Results = JsonSerializer.Deserialize<DataResults>(File.ReadAllText(Path.Combine(assets, "DataResults.json")), options);
        Engine.sceneBuilder = Build;
    }

    /// <summary>A new launch of the app: the engine and the scripts' statics start anew.</summary>
    private static void ReloadStatics()
    {
        Engine.Reset();
        AdmobAds.Instance = null;
        foreach (string field in new[] { "m_StoreController", "m_StoreExtensionProvider" })
        {
            // Purchaser keeps these two in private static fields, reachable only through
            // reflection.
            typeof(Purchaser).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }
    }

    /// <summary>
    /// LoadScene only marks the scene as pending; the empty command steps the frames that build it
    /// and run its Awake, Start and Update.
    /// </summary>
    public string Boot()
    {
        SceneManager.LoadScene("Boot");
        return Command("");
    }

    /// <summary>"tap NAME" (a name or the end of a path), "swipe next" or "swipe prev", "wait SECONDS".</summary>
    public string Command(string line)
    {
        // Only the first space splits, so "tap panelButtons/btnStart" keeps the whole path as the
        // name, and an empty line only steps frames.
        string[] words = line.Trim().Split(' ', 2);
        switch (words[0])
        {
            case "":
                break;
            case "tap":
                Tap(words[1]);
                break;
            case "swipe":
                Swipe(words[1] == "prev" ? -1 : 1);
                break;
            case "wait":
                for (float time = 0; time < float.Parse(words[1]); time += FrameTime)
                {
                    Engine.Frame(FrameTime);
                }
                break;
            default:
                Console.WriteLine("Commands: tap NAME, swipe next, swipe prev, wait SECONDS, quit");
                break;
        }
        // At least one frame always runs, so Update sees what a tap or swipe changed; a load asked
        // for during that frame is only built in the next one, so the loop goes on until no load
        // is waiting.
        do
        {
            Engine.Frame(FrameTime);
        }
        while (Engine.pendingScene != null);
        return Screen();
    }

    private void Tap(string name)
    {
        // Only buttons under active objects are searched, root by root and depth first, and the
        // first match wins. The leading slashes match whole path segments: btnOk finds
        // UIStart/btnOk, but Ok does not.
        Button button = Engine.roots.SelectMany(root => root.GetComponentsInChildren<Button>())
            .FirstOrDefault(b => ("/" + PathOf(b.transform)).EndsWith("/" + name));
        if (button == null)
        {
            Console.WriteLine("Nothing to tap: " + name);
        }
        else if (button.interactable)
        {
            // Selected first: the four answer buttons that Quiz builds share one check action with
            // no argument, so the selected object is what tells them apart.
            EventSystem.current.SetSelectedGameObject(button.gameObject);
            // An exception from a handler is logged and the command still steps its frames; a
            // button that is off falls through with no message.
            Engine.Guard(button.onClick.Invoke);
        }
    }

    /// <summary>What ScreenSwipe's drag events do on the home screen.</summary>
    private void Swipe(int step)
    {
        HomeScene home = UnityEngine.Object.FindObjectOfType<HomeScene>();
        // Without a HomeScene, -1 fails the range check; screens run from 0 to 4, so a next from 4
        // or a prev from 0 does nothing.
        int screen = home == null ? -1 : home.screenSwipe.CurrentScreen + step;
        if (screen >= 0 && screen <= 4)
        {
            // The order matters: GetCurrentScreen runs while CurrentScreen still holds the old
            // screen, and ScreenChange runs once it holds the new one.
            home.GetCurrentScreen();
            home.screenSwipe.GoToScreen(screen);
            home.ScreenChange();
        }
    }

    private static string PathOf(Transform transform)
    {
        // Names are joined from the root down, so the counter label built for HomeScene is
        // panelDetail/panelButtons/btnStart/imgCounter/Text.
        return transform.parent == null ? transform.name : PathOf(transform.parent) + "/" + transform.name;
    }

    /// <summary>Each active text with its path, each image's colour, and whether a button can be tapped.</summary>
    public string Screen()
    {
        StringBuilder screen = new StringBuilder("=== " + Engine.scene + " ===\n");
        // Only objects under active parents are listed, so a hidden panel such as UIStart prints
        // nothing.
        foreach (Transform transform in Engine.roots.SelectMany(root => root.GetComponentsInChildren<Transform>()))
        {
            Text text = transform.GetComponent<Text>();
            Image image = transform.GetComponent<Image>();
            Button button = transform.GetComponent<Button>();
            if (text != null)
            {
                screen.AppendLine(PathOf(transform) + ": " + text.text);
            }
            if (image != null)
            {
                // Alpha is left out, and each channel is rounded to a byte with halves going to
                // even: (1, 0.5, 0) gives 255, 128, 0, so #FF8000.
                string hex = string.Concat(new[] { image.color.r, image.color.g, image.color.b }.Select(c => ((int)Math.Round(c * 255)).ToString("X2")));
                // The tap or off mark appears only on objects that have both an image and a
                // button, as Tappable builds them; a caption prints on its own line under
                // .../Text.
                screen.AppendLine(PathOf(transform) + " #" + hex + (image.sprite == null ? "" : " " + image.sprite.name) + (button == null ? "" : button.interactable ? " (tap)" : " (off)"));
            }
        }
        return screen.ToString();
    }

    /// <summary>
    /// Called by Engine.Frame after the objects not kept are dropped; each new object starts as a
    /// root, and a scene name not listed here builds nothing.
    /// </summary>
    private void Build(string scene)
    {
        switch (scene)
        {
            case "Boot":
                GameObject managers = new GameObject("Managers");
                managers.AddComponent<SceneController>();
                managers.AddComponent<AudioSource>();
                DataController dataController = managers.AddComponent<DataController>();
                dataController.data = Data;
                dataController.dataResults = Results;
                managers.AddComponent<AdmobAds>();
                managers.AddComponent<Purchaser>();
                managers.AddComponent<FacebookSDK>();
                managers.AddComponent<FirebaseMessaging>();
                break;
            case "HomeScene":
                HomeScene home = new GameObject("HomeScene").AddComponent<HomeScene>();
                GameObject panelDetail = new GameObject("panelDetail");
                panelDetail.AddComponent<Animation>();
                Label(panelDetail, "txtTitle", "");
                Label(panelDetail, "txtDescription", "");
                GameObject panelButtons = Child(panelDetail, "panelButtons");
                GameObject btnStart = Tappable(panelButtons, "btnStart", "", null).gameObject;
                GameObject imgCounter = Child(btnStart, "imgCounter");
                imgCounter.AddComponent<Image>();
                Tappable(panelButtons, "btnTests", "", null);
                GameObject uiStart = new GameObject("UIStart");
                // Hidden at start, so its text and its OK button neither show nor can be tapped
                // until a script makes it active.
                uiStart.SetActive(false);
                Label(uiStart, "txtWelcome", "Welcome! Practise for your citizenship test.");
                Tappable(uiStart, "btnOk", "OK", () => { home.NotFirstTime(); uiStart.SetActive(false); });
                Set(home, "screenSwipe", new GameObject("screens").AddComponent<ScreenSwipe>(), "panelDetail", panelDetail,
                    "UIStart", uiStart, "countMissedQuestions", Label(imgCounter, "Text", ""));
                break;
            case "Tests":
                TestsScene tests = new GameObject("TestsScene").AddComponent<TestsScene>();
                GameObject panelTests = new GameObject("panelTests");
                // One button per test in the results, numbered from 1 in its name but passing an
                // index from 0: btnTest3 calls StartTest(2).
                for (int i = 0; i < Results.PracticeTests.Length; i++)
                {
                    // A fresh copy is made on each pass; without it, every lambda would share the
                    // one loop variable and pass its final value.
                    int test = i;
                    Tappable(panelTests, "btnTest" + (i + 1), "Test " + (i + 1), () => tests.StartTest(test));
                }
                Tappable(null, "btnBack", "Back", tests.GoHome);
                break;
            case "PracticeTest":
                PracticeTest practice = new GameObject("PracticeTest").AddComponent<PracticeTest>();
                Quiz(practice, practice.CheckQuestion, practice.NextQuestion, practice.QuitTest);
                GameObject panelSlider = new GameObject("panelSlider");
                for (int i = 0; i < 20; i++)
                {
                    Child(panelSlider, i.ToString()).AddComponent<Image>();
                }
                Set(practice, "panelSlider", panelSlider);
                break;
            case "ChallengeBank":
                ChallengeBank bank = new GameObject("ChallengeBank").AddComponent<ChallengeBank>();
                Quiz(bank, bank.CheckQuestion, bank.NextQuestion, bank.QuitTest);
                break;
            case "TimedQuiz":
                GameController quiz = new GameObject("GameController").AddComponent<GameController>();
                quiz.gameObject.AddComponent<AudioSource>();
                GameObject panelMode = new GameObject("panelMode");
                Tappable(panelMode, "btnPractice", "Practice", () => quiz.SetPlayMode(0));
                Tappable(panelMode, "btnTimed", "Timed Test", () => quiz.SetPlayMode(1));
                GameObject panelAnswers = new GameObject("panelAnswers");
                for (int i = 0; i < 4; i++)
                {
                    // These buttons have no onClick of their own; the AnswerButton on each one
                    // holds the button and its caption and handles the click.
                    Button button = Tappable(panelAnswers, i.ToString(), "", null);
                    AnswerButton answer = button.gameObject.AddComponent<AnswerButton>();
                    answer.currentButton = button;
                    answer.answerText = button.GetComponentInChildren<Text>();
                    button.onClick.AddPersistentListener(answer.HandleClick);
                }
                // The names must match GameController's fields: txt takes the title label, and
                // data takes the same Data that the DataController holds.
                Set(quiz, "txt", Label(null, "txtTitle", "Citizenship Test"), "data", Data, "txtQuestionCounter", Label(null, "txtQuestionCounter", ""),
                    "txtQuestion", Label(null, "txtQuestion", ""), "btnAnsweredRight", Tappable(null, "btnAnsweredRight", "", null),
                    "btnAnsweredWrong", Tappable(null, "btnAnsweredWrong", "", null), "btnTimer", Tappable(null, "btnTimer", "", null),
                    "btnNext", Tappable(null, "btnNext", "Next", quiz.NextQuestion), "btnPrev", Tappable(null, "btnPrev", "Prev", quiz.PrevQuestion),
                    "panelAnswers", panelAnswers);
                Tappable(null, "btnQuit", "Quit", quiz.QuitQuiz);
                break;
        }
    }

    /// <summary>What PracticeTest and ChallengeBank share: the question, four answers, Next, Quit and the status panel.</summary>
    private static void Quiz(MonoBehaviour script, UnityAction check, UnityAction next, UnityAction quit)
    {
        script.gameObject.AddComponent<AudioSource>();
        GameObject panelAnswers = new GameObject("panelAnswers");
        for (int i = 0; i < 4; i++)
        {
            Tappable(panelAnswers, i.ToString(), "", check);
        }
        Button btnNext = Tappable(null, "btnNext", "", next);
        // Inactive, so it is neither printed nor tappable until the script shows it.
        btnNext.gameObject.SetActive(false);
        GameObject panelStatus = new GameObject("panelStatus");
        panelStatus.AddComponent<Image>();
        panelStatus.AddComponent<Animation>();
        Label(panelStatus, "txtTitle", "");
        Label(panelStatus, "txtDesc", "");
        Child(panelStatus, "imgIcon").AddComponent<Image>();
        Set(script, "txtQuestion", Label(null, "txtQuestion", ""), "btnNext", btnNext, "btnQuit", Tappable(null, "btnQuit", "Quit", quit),
            "panelAnswers", panelAnswers, "panelStatus", panelStatus);
    }

    private static GameObject Child(GameObject parent, string name)
    {
        // A null parent leaves the new object as a root; otherwise SetParent takes it out of the
        // roots.
        GameObject child = new GameObject(name);
        if (parent != null)
        {
            child.transform.SetParent(parent.transform);
        }
        return child;
    }

    private static Text Label(GameObject parent, string name, string text)
    {
        Text label = Child(parent, name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A button with an image and a "Text" child; onClick, where given, is wired as in the scene file.</summary>
    private static Button Tappable(GameObject parent, string name, string text, UnityAction onClick)
    {
        // The Image goes on the object itself, so Screen prints the button's colour and tap mark
        // there, and the caption under name/Text.
        GameObject child = Child(parent, name);
        child.AddComponent<Image>();
        Button button = child.AddComponent<Button>();
        Label(child, "Text", text);
        if (onClick != null)
        {
            // Persistent, so a script's RemoveAllListeners keeps this call, just as it keeps calls
            // wired in a scene file.
            button.onClick.AddPersistentListener(onClick);
        }
        return button;
    }

    /// <summary>Sets serialized fields, as the scene file does: name, value, name, value...</summary>
    private static void Set(object target, params object[] fields)
    {
        // Names and values alternate. Each name must be an instance field of the target's own
        // type, public or not; otherwise GetField gives null and SetValue throws.
        for (int i = 0; i < fields.Length; i += 2)
        {
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
        }
    }
}
