/*
 * Runs one 20-question practice test. Start takes the current test's block of questions from the
 * question bank and calls SetQuestion, which shows the question at the saved checkpoint and
 * repaints the progress slider and status panel. CheckQuestion reads the chosen answer button,
 * records the result, shows feedback and disables the buttons. NextQuestion advances the
 * checkpoint and either shows another question or finishes the test. All progress (checkpoint,
 * per-question status, remaining count) is read and written in
 * dataResults.PracticeTests[CurrentTest], not kept in this class.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PracticeTest : MonoBehaviour
{
    private SceneController sceneController;
    /// <summary>
    /// Holds both the question bank (data) and the progress and settings (dataResults) that this
    /// class reads and changes.
    /// </summary>
    private DataController dataController;
    private AdmobAds admobAds;
    [SerializeField]
    private Text txtQuestion;
    [SerializeField]
    private Button btnNext;
    [SerializeField]
    private Button btnQuit;
    [SerializeField]
    private GameObject panelAnswers;
    [SerializeField]
    private GameObject panelStatus;
    [SerializeField]
    private GameObject panelSlider;
    private AudioSource audioSource;

    /// <summary>
    /// Answer buttons in hierarchy order. SetQuestion fills their labels by position, while
    /// CheckQuestion and RightQuestion parse each button's name as an integer index into Answers,
    /// so the buttons must be named "0", "1" and so on.
    /// </summary>
    private Button[] buttons;
    private bool isSerieActive = false;

    /// <summary>
    /// Indexed by the test's checkpoint, which stays in 0–19 because NextQuestion wraps it.
    /// </summary>
    private QuestionData[] questions;

    private void Start()
    {
        sceneController = FindObjectOfType<SceneController>();
        dataController = FindObjectOfType<DataController>();
        admobAds = FindObjectOfType<AdmobAds>();

        // The banner is requested only while RemoveAds is false; a completed purchase sets it to
        // true.
        if(!dataController.dataResults.RemoveAds)
        {
            admobAds.RequestBanner();
        }

        audioSource = GetComponent<AudioSource>();

        buttons = panelAnswers.GetComponentsInChildren<Button>();
        // Each test owns a fixed block of 20 questions; for CurrentTest 2 the offset passed is 40
        // and the length 20.
        questions = dataController.data.questionData.SubArray(dataController.CurrentTest * 20, 20);

        // Resumes at the stored checkpoint rather than at question 0.
        SetQuestion();
    }

    private void Update()
    {

    }

    /// <summary>
    /// Repaints the slider from stored statuses. Slider children are found by index name ("0" to
    /// "19"). NeedPractice and Practiced get the same colors CheckQuestion uses for wrong and right
    /// answers. New has no case, so its cell keeps its current color.
    /// </summary>
    private void SetSlider()
    {
        for (int i = 0; i < dataController.dataResults.PracticeTests[dataController.CurrentTest].questions.Length; i++)
        {
            switch(dataController.dataResults.PracticeTests[dataController.CurrentTest].questions[i])
            {
                case TestData.questionStatus.NeedPractice:
                    panelSlider.transform.Find(i.ToString()).GetComponent<Image>().color = new Color32(231, 76, 60, 255);
                    break;
                case TestData.questionStatus.Practiced:
                    panelSlider.transform.Find(i.ToString()).GetComponent<Image>().color = new Color32(39, 197, 97, 255);
                    break;
            }
        }
    }

    /// <summary>
    /// Shows the question at the checkpoint, styles its status panel by the stored status, then
    /// labels the answer buttons.
    /// </summary>
    private void SetQuestion()
    {
        //Barra de progresso
        SetSlider();

        //Questions
        txtQuestion.text = questions[dataController.dataResults.PracticeTests[dataController.CurrentTest].checkpoint].TxtQuestion;

        //Set status question
        if(dataController.dataResults.PracticeTests[dataController.CurrentTest].questions[dataController.dataResults.PracticeTests[dataController.CurrentTest].checkpoint] == TestData.questionStatus.New)
        {
            panelSlider.transform.Find(dataController.dataResults.PracticeTests[dataController.CurrentTest].checkpoint.ToString()).GetComponent<Image>().color = new Color32(21, 168, 255, 255);
            panelStatus.GetComponent<Image>().color = new Color32(21, 168, 255, 50);
            panelStatus.transform.Find("txtTitle").GetComponentInChildren<Text>().text = "New";
            panelStatus.transform.Find("txtTitle").GetComponentInChildren<Text>().color = new Color32(21, 168, 255, 255);
            panelStatus.transform.Find("txtDesc").GetComponentInChildren<Text>().text = "Choose the best answer.";
            panelStatus.transform.Find("imgIcon").GetComponentInChildren<Image>().sprite = Resources.Load ("iconQuestion", typeof(Sprite)) as Sprite;
        }else if(dataController.dataResults.PracticeTests[dataController.CurrentTest].questions[dataController.dataResults.PracticeTests[dataController.CurrentTest].checkpoint] == TestData.questionStatus.NeedPractice)
        {
            panelSlider.transform.Find(dataController.dataResults.PracticeTests[dataController.CurrentTest].checkpoint.ToString()).GetComponent<Image>().color = new Color32(245, 197, 8, 255);
            panelStatus.GetComponent<Image>().color = new Color32(245, 197, 8, 50);
            panelStatus.transform.Find("txtTitle").GetComponentInChildren<Text>().text = "Reviewing";
            panelStatus.transform.Find("txtTitle").GetComponentInChildren<Text>().color = new Color32(245, 197, 8, 255);
            panelStatus.transform.Find("txtDesc").GetComponentInChildren<Text>().text = "You got this wrong last time.";
            panelStatus.transform.Find("imgIcon").GetComponentInChildren<Image>().sprite = Resources.Load ("iconWarning", typeof(Sprite)) as Sprite;
        }else if(dataController.dataResults.PracticeTests[dataController.CurrentTest].questions[dataController.dataResults.PracticeTests[dataController.CurrentTest].checkpoint] == TestData.questionStatus.Practiced)
        {
            // Practiced questions are skipped. NextQuestion advances the checkpoint and, while
            // questions remain, calls SetQuestion again, so the rest of this call then labels
            // answers for the new checkpoint.
            NextQuestion();
        }

        panelStatus.GetComponent<Animation>().Play("panelStatus");

        //Answers
        int iAnswer = 0;
        // Button i shows Answers[i], so every question needs at least as many answers as there are
        // buttons.
        foreach(Button button in buttons)
        {
            button.GetComponentInChildren<Text>().text = questions[dataController.dataResults.PracticeTests[dataController.CurrentTest].checkpoint].Answers[iAnswer].TxtAnswer;
            iAnswer++;
        }

        // Quit is shown only while a question is unanswered; CheckQuestion hides it and shows
        // Next.
        btnQuit.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shuffles the array in place by swapping each slot i with a random slot from i to the end.
    /// The integer Random.Range excludes its maximum, so with 4 buttons slot 0 swaps with 0–3 and
    /// slot 3 only with itself. Only the array order changes, not the button names.
    /// </summary>
    public void ShuffleAnswers(Button[] answerButtons)
    {
        for (var i = 0; i < answerButtons.Length; i++)
        {
            var temp = answerButtons[i];
            var randomIndex = Random.Range(i, answerButtons.Length);
            answerButtons[i] = answerButtons[randomIndex];
            answerButtons[randomIndex] = temp;
        }
    }

    public void CheckQuestion()
    {
        // The clicked button comes from the EventSystem selection. SetButtonsToDefault clears that
        // selection before each new question.
        GameObject btnChoosen = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;

        if(btnChoosen != null)
        {
            if(questions[dataController.dataResults.PracticeTests[dataController.CurrentTest].checkpoint].Answers[int.Parse(btnChoosen.name)].IsCorrect)
            {
                //Right
                //atualiza informacoes
                dataController.dataResults.PracticeTests[dataController.CurrentTest].remainingQuestions--;
                // A correct answer lowers remainingQuestions and marks the question Practiced, so
                // SetQuestion skips it on later passes.
                dataController.dataResults.PracticeTests[dataController.CurrentTest].questions[dataController.dataResults.PracticeTests[dataController.CurrentTest].checkpoint] = TestData.questionStatus.Practiced;

                panelSlider.transform.Find(dataController.dataResults.PracticeTests[dataController.CurrentTest].checkpoint.ToString()).GetComponent<Image>().color = new Color32(39, 197, 97, 255);
                panelStatus.GetComponent<Image>().color = new Color32(39, 197, 97, 50);
                panelStatus.transform.Find("txtTitle").GetComponentInChildren<Text>().text = "Correct";
                panelStatus.transform.Find("txtTitle").GetComponentInChildren<Text>().color = new Color32(39, 197, 97, 255);
                panelStatus.transform.Find("txtDesc").GetComponentInChildren<Text>().text = "You won't see this question.";
                panelStatus.transform.Find("imgIcon").GetComponentInChildren<Image>().sprite = Resources.Load ("iconCorrect", typeof(Sprite)) as Sprite;
                panelStatus.GetComponent<Animation>().Play("panelStatus");

                btnChoosen.GetComponentInChildren<Image>().color = new Color32(46, 204, 113, 255);

                audioSource.clip = Resources.Load ("SFX/Correct", typeof(AudioClip)) as AudioClip;
                audioSource.Play();
            }else
            {
                //Wrong
                //atualiza informacoes
                dataController.dataResults.PracticeTests[dataController.CurrentTest].questions[dataController.dataResults.PracticeTests[dataController.CurrentTest].checkpoint] = TestData.questionStatus.NeedPractice;

                // A wrong answer leaves remainingQuestions unchanged and marks NeedPractice. The
                // question returns with the "Reviewing" status once the checkpoint wraps around.
                panelSlider.transform.Find(dataController.dataResults.PracticeTests[dataController.CurrentTest].checkpoint.ToString()).GetComponent<Image>().color = new Color32(231, 76, 60, 255);
                panelStatus.GetComponent<Image>().color = new Color32(231, 76, 60, 50);
                panelStatus.transform.Find("txtTitle").GetComponentInChildren<Text>().text = "Incorrect";
                panelStatus.transform.Find("txtTitle").GetComponentInChildren<Text>().color = new Color32(231, 76, 60, 255);
                panelStatus.transform.Find("txtDesc").GetComponentInChildren<Text>().text = "You'll see this question again.";
                panelStatus.transform.Find("imgIcon").GetComponentInChildren<Image>().sprite = Resources.Load ("iconIncorrect", typeof(Sprite)) as Sprite;
                panelStatus.GetComponent<Animation>().Play("panelStatus");

                // Also highlights the correct answer next to the wrong choice.
                RightQuestion();

                btnChoosen.GetComponentInChildren<Image>().color = new Color32(231, 76, 60, 255);    

                audioSource.clip = Resources.Load ("SFX/Incorrect", typeof(AudioClip)) as AudioClip;
                audioSource.Play();

                // Each question is added to MissedQuestions only once. QuestionData does not
                // overload ==, so this compares references.
                bool alreadyMissed = dataController.dataResults.MissedQuestions.Any(item => item == questions[dataController.dataResults.PracticeTests[dataController.CurrentTest].checkpoint]);

                    if(!alreadyMissed)
                    {
                        dataController.dataResults.MissedQuestions.Add(questions[dataController.dataResults.PracticeTests[dataController.CurrentTest].checkpoint]);
                    }
            }

            btnQuit.gameObject.SetActive(false);
            btnNext.gameObject.SetActive(true);
            btnNext.GetComponentInChildren<Text>().text = "Master <size=42><color=#00395EFF>"+dataController.dataResults.PracticeTests[dataController.CurrentTest].remainingQuestions+"</color></size> more questions to unlock next level.";

            if(dataController.dataResults.PracticeTests[dataController.CurrentTest].remainingQuestions == 0)
            {
                btnNext.GetComponentInChildren<Text>().text = "You just unlocked next level! Nice job :)";

                // Finishing the last entry of PracticeTests also sets PracticingDone.
                if(dataController.CurrentTest == dataController.dataResults.PracticeTests.Count() - 1)
                {
                    dataController.dataResults.PracticingDone = true;
                }
            }

            // The buttons stay disabled until NextQuestion calls SetButtonsToDefault.
            DisableButtons();
        }else
        {
            Debug.Log("currentSelectedGameObject is null");
        }
    }

    public void NextQuestion()
    {
        dataController.dataResults.PracticeTests[dataController.CurrentTest].checkpoint++;

        // Wraps the checkpoint: 19 becomes 20 and is reset to 0. The questions loop until none
        // remain.
        if(dataController.dataResults.PracticeTests[dataController.CurrentTest].checkpoint >= 20)
        {
            dataController.dataResults.PracticeTests[dataController.CurrentTest].checkpoint = 0;
        }

        btnNext.gameObject.SetActive(false);

        // While questions remain, the next one is shown, and SetQuestion passes over any that are
        // already Practiced.
        if(questions.Length >= dataController.dataResults.PracticeTests[dataController.CurrentTest].checkpoint && dataController.dataResults.PracticeTests[dataController.CurrentTest].remainingQuestions > 0)
        {
            audioSource.clip = Resources.Load ("SFX/btnNext", typeof(AudioClip)) as AudioClip;
            audioSource.Play();

            SetButtonsToDefault();
            SetQuestion();
        }else if(dataController.dataResults.PracticeTests[dataController.CurrentTest].remainingQuestions == 0)
        {
            if(!dataController.dataResults.RemoveAds)
            {
                admobAds.ShowInterstitial();
            }

            audioSource.clip = Resources.Load ("SFX/Success", typeof(AudioClip)) as AudioClip;
            audioSource.Play();

            dataController.dataResults.PracticeTests[dataController.CurrentTest].levelStatus = TestData.LevelStatus.Complete;
            
            if(dataController.CurrentTest + 1 < dataController.dataResults.PracticeTests.Count())
            {
                dataController.dataResults.PracticeTests[dataController.CurrentTest + 1].levelStatus = TestData.LevelStatus.Unlocked;
            }

            sceneController.GoFade("Tests");
        }
    }

    /// <summary>
    /// Highlights each button whose answer, looked up by the button's name, is marked correct; if
    /// several answers are correct, several buttons light up.
    /// </summary>
    public void RightQuestion()
    {
        foreach(Button button in buttons)
        {
            if(questions[dataController.dataResults.PracticeTests[dataController.CurrentTest].checkpoint].Answers[int.Parse(button.name)].IsCorrect)
            {
                button.GetComponentInChildren<Image>().color = new Color32(46, 204, 113, 255);
            }
        }
    }

    /// <summary>
    /// Restores the default tint and interactivity of every answer button and clears the
    /// EventSystem selection, so CheckQuestion cannot read a previous choice.
    /// </summary>
    public void SetButtonsToDefault()
    {
        foreach(Button answerButton in buttons)
        {
            answerButton.GetComponentInChildren<Image>().color = new Color32(250, 250, 250, 255);
            answerButton.interactable = true;
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        }
    }

    public void DisableButtons()
    {
        // Re-reads the buttons before disabling them. GetComponentsInChildren without arguments
        // skips inactive children, and the result replaces the buttons field.
        buttons = panelAnswers.GetComponentsInChildren<Button>();

        foreach(Button button in buttons)
        {
            button.interactable = false;
        }
    }

    /// <summary>
    /// Leaves for the home scene, showing an interstitial first unless ads were removed. Progress
    /// already written to dataResults is left in place.
    /// </summary>
    public void QuitTest()
    {
        if(!dataController.dataResults.RemoveAds)
        {
            admobAds.ShowInterstitial();
        }

        sceneController.GoFade("HomeScene");
    }
}
