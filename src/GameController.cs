/*
 * Runs the question screen in two modes chosen by SetPlayMode: a practice test that walks the
 * whole Data bank with Next and Prev and counts right and wrong answers, and a 30-minute timed
 * quiz over up to 20 questions drawn at random in Start. Update calls SetQuestion every frame,
 * which redraws the question, answers and counters from questionIndex and runs the clock in timed
 * mode. Answer clicks reach CheckQuestion through AnswerButton; Next, Prev and Quit move or reset
 * questionIndex, and the next frame redraws from it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GameController : MonoBehaviour
{
    [SerializeField]
    private Text txt;

    [SerializeField]
    private Data data; //Question

    [SerializeField]
    private Text txtQuestionCounter;
    [SerializeField]
    private Text txtQuestion;
    [SerializeField]
    private Button btnAnsweredRight;
    [SerializeField]
    private Button btnAnsweredWrong;
    [SerializeField]
    private Button btnTimer;
    [SerializeField]
    private Button btnNext;
    [SerializeField]
    private Button btnPrev;
    [SerializeField]
    private GameObject panelAnswers;
    private AudioSource audioSource;
    private Button[] buttons;
    private int questionIndex;
    private int correctCounter;
    private int incorrectCounter;

    /// <summary>
    /// Cast from the int given to SetPlayMode: 0 practice, 1 timed, 2 challenge bank; SetQuestion
    /// draws only for the first two, so other values leave the screen as it is.
    /// </summary>
    public enum PlayMode
    {
        PracticTest,
        TimedQuiz,
        ChallengeBank
    }

    private PlayMode playMode { get; set; }

    /// <summary>
    /// Resets questionIndex but leaves the answer counters and the clock as they are.
    /// </summary>
    public void SetPlayMode(int pm)
    {
        playMode = (PlayMode)pm;
        questionIndex = 0;
        Debug.Log("PlayMode: " + playMode);
    }

    private QuestionData[] timedQuizQuestions;
    /// <summary>
    /// Seconds; counted down only while the timed quiz is being drawn.
    /// </summary>
    private float timeLeft = 1800; // 30 minutes

    // Start is called before the first frame update
    private void Start()
    {

        audioSource = GetComponent<AudioSource>();
        buttons = panelAnswers.GetComponentsInChildren<Button>();
        questionIndex = 0;


        System.Random r = new System.Random(); //To get random value
        // Orders the whole bank by random keys, then takes 20, or fewer if the data is shorter.
        timedQuizQuestions = data.questionData.OrderBy(x => r.Next()).Take(20).ToArray();


        // Caps the label at 50 characters: a 60-character text becomes its first 50 plus "...", 53
        // in all.
        txt.text = txt.text.Length > 50 ? txt.text.Substring(0, 50) + "..." : txt.text;
    }

    // Update is called once per frame
    private void Update()
    {
        // Redrawing every frame keeps the screen in step with questionIndex after Next, Prev or an
        // answer, and drives the timer.
        SetQuestion();
    }

    //Set Question
    private void SetQuestion()
    {
        if (playMode == PlayMode.PracticTest)
        {
            // Shown first: GetComponentInChildren finds nothing in an inactive button.
            btnAnsweredRight.gameObject.SetActive(true);
            btnAnsweredWrong.gameObject.SetActive(true);
            btnTimer.gameObject.SetActive(false);
            btnNext.gameObject.SetActive(true);
            btnPrev.gameObject.SetActive(true);
            txtQuestion.text = data.questionData[questionIndex].TxtQuestion;

            int i = 0;
            foreach (Button btn in buttons)
            {
                btn.GetComponentInChildren<Text>().text = data.questionData[questionIndex].Answers[i].TxtAnswer;
                i++;
            }

            // The counter uses the bank's full length, for example "3/40" for the third of 40
            // questions.
            txtQuestionCounter.text = (questionIndex + 1) + "/" + data.questionData.Length;
            btnAnsweredRight.GetComponentInChildren<Text>().text = correctCounter.ToString();
            btnAnsweredWrong.GetComponentInChildren<Text>().text = incorrectCounter.ToString();
        }
        else if (playMode == PlayMode.TimedQuiz)
        {
            btnAnsweredRight.gameObject.SetActive(false);
            btnAnsweredWrong.gameObject.SetActive(false);
            btnTimer.gameObject.SetActive(true);
            btnNext.gameObject.SetActive(false);
            btnPrev.gameObject.SetActive(false);
            txtQuestionCounter.text = (questionIndex + 1) + "/20";
            txtQuestion.text = timedQuizQuestions[questionIndex].TxtQuestion;

            int i = 0;
            foreach (Button btn in buttons)
            {
                btn.GetComponentInChildren<Text>().text = timedQuizQuestions[questionIndex].Answers[i].TxtAnswer;
                i++;
            }

            //Timer Test Mode
            timeLeft = timeLeft - Time.deltaTime;
            // Time is up: the clock stays at 00:00 and the answers close.
            if (timeLeft <= 0)
            {
                timeLeft = 0;
                DisableButtons();
            }

            // Worked example: 125.7 seconds left gives sec 5 and min 2, shown as "02:05"; the
            // starting 1800 shows "30:00".
            int sec = (int)(timeLeft % 60);
            int min = ((int)(timeLeft / 60))%60;
            btnTimer.GetComponentInChildren<Text>().text = string.Format("{0:00}:{1:00}", min, sec);
        }
    }

    //On Quit Button
    public void QuitQuiz()
    {
        // Returns to the first question with fresh buttons; the counters and the clock keep their
        // values.
        SetButtonsToDefault();
        questionIndex = 0;
    }

    /// <summary>
    /// Restores each answer button to the neutral colour and makes it clickable again, undoing
    /// CheckQuestion and DisableButtons.
    /// </summary>
    private void SetButtonsToDefault()
    {
        foreach (Button btn in buttons)
        {
            btn.GetComponentInChildren<Image>().color = new Color32(250, 250, 250, 255);
            btn.interactable = true;
        }
    }

    //Disable panelAnswers buttons
    private void DisableButtons()
    {
        foreach (Button btn in buttons)
        {
            btn.interactable = false;

        }
    }

    /// <summary>
    /// Paints the correct answer of the current bank question green; buttons are matched by their
    /// names parsed as answer indices, so the names must be integers within the answer count.
    /// </summary>
    public void RightQuestion()
    {
        foreach (Button btn in buttons)
        {
            if (data.questionData[questionIndex].Answers[int.Parse(btn.name)].IsCorrect)
            {
                btn.GetComponentInChildren<Image>().color = new Color32(46, 204, 113, 255);
            }
        }
    }

    /// <summary>
    /// In-place Fisher-Yates shuffle: Random.Range with int bounds excludes the upper one, so slot
    /// i swaps with a position from i to the last; with 3 items, slot 0 draws from 0 to 2.
    /// </summary>
    public void ShuffleQuestions(QuestionData[] questions)
    {
        for (int i = 0; i < questions.Length; i++)
        {
            QuestionData temp = questions[i];
            int randomIndex = Random.Range(i, questions.Length);
            questions[i] = questions[randomIndex];
            questions[randomIndex] = temp;
        }
    }

    /// <summary>
    /// Reads the clicked answer from the EventSystem selection; with nothing selected it only logs.
    /// </summary>
    public void CheckQuestion()
    {
        GameObject btn = EventSystem.current.currentSelectedGameObject;

        if (btn != null)
        {
            if (playMode == PlayMode.PracticTest)
            {
                // Next opens only after an answer, because NextQuestion closes it again.
                btnNext.interactable = true;
                //Decide if the question is right or wrong
                Debug.Log("Clicked on : " + btn.name);

                //If the Answer is Right
                if (data.questionData[questionIndex].Answers[int.Parse(btn.name)].IsCorrect)
                {
                    //Change the button color to green
                    btn.GetComponentInChildren<Image>().color = new Color32(46, 204, 113, 255);
                    audioSource.clip = Resources.Load("SFX/Correct", typeof(AudioClip)) as AudioClip;
                    audioSource.Play();
                    // Either way the answers lock until SetButtonsToDefault runs on Next or Prev,
                    // so a question scores once per visit.
                    DisableButtons();
                    correctCounter++;
                }
                //Else Answer is Wrong.
                else
                {
                    RightQuestion();
                    //Change the button color to red
                    btn.GetComponentInChildren<Image>().color = new Color32(231, 76, 60, 255);
                    audioSource.clip = Resources.Load("SFX/Incorrect", typeof(AudioClip)) as AudioClip;
                    audioSource.Play();
                    DisableButtons();
                    incorrectCounter++;
                }
            }
            else if (playMode == PlayMode.TimedQuiz)
            {
                // The timed quiz only advances: any answer moves to the next drawn question, and
                // on the last one (index 19 of 20) only a log follows.
                if (questionIndex < timedQuizQuestions.Length - 1)
                {
                    audioSource.clip = Resources.Load("SFX/btnNext", typeof(AudioClip)) as AudioClip;
                    audioSource.Play();
                    questionIndex += 1;
                }
                else
                {
                    Debug.Log("End");
                }
            }
        }
        else
        {
            Debug.Log("currentSelectedGameObject is null");
        }
    }

    //Next Question
    public void NextQuestion()
    {
        // Incremented before the bounds check and rolled back in the else branch, so the index stays
        // at most Length-1.
        questionIndex++;
        // Prev opens and Next closes on every call, even when already at the last question.
        btnPrev.interactable=true;
        btnNext.interactable =false;
        //Check If Updated Question Index exceeds quation data length.
        if (data.questionData.Length > questionIndex)
        {
            audioSource.clip = Resources.Load("SFX/btnNext", typeof(AudioClip)) as AudioClip;
            audioSource.Play();

            // Only the buttons are reset; the next frame's SetQuestion draws the new question.
            SetButtonsToDefault();
        }
        else
        {
            // Example: with 5 questions at index 4, the step to 5 fails the check and is undone
            // back to 4.
            questionIndex--;
            btnNext.interactable = false;
        }
    }

    //Prev Question
    public void PrevQuestion()
    {
        // The first question has nothing before it.
        if (questionIndex <= 0)
        {
            btnPrev.interactable = false;
            return;
        }
        questionIndex--;
        btnNext.interactable = true;
        // Reaching index 0 disables Prev.
        if (questionIndex <= 0)
        {
            btnPrev.interactable = false;
        }
        // Stepping back resets the buttons, so a question can be answered and counted again.
        audioSource.clip = Resources.Load("SFX/btnPrev", typeof(AudioClip)) as AudioClip;
        audioSource.Play();
        SetButtonsToDefault();
    }
}
