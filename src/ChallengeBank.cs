/*
 * Drills the questions stored as missed in DataResults one at a time until each has been answered
 * correctly. Start takes the shared missed list and shows its first question. Each answer click
 * reaches CheckQuestion, which marks the choice, drops the question if it was right and reveals
 * Next. NextQuestion then advances with wrap-around and returns to the home scene once the list is
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ChallengeBank : MonoBehaviour
{
    private SceneController sceneController;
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

    private AudioSource audioSource;
    private Button[] buttons;

    /// <summary>
    /// Replaced in Start by the list held in DataResults, so removals here shrink that same list
    /// object.
    /// </summary>
    private List<QuestionData> missedQuestions = new List<QuestionData>();
    private bool isSerieActive;
    private int questionIndex;

    private void Start()
    {
        sceneController = FindObjectOfType<SceneController>();
        dataController = FindObjectOfType<DataController>();
        admobAds = FindObjectOfType<AdmobAds>();

        if (!dataController.dataResults.RemoveAds)
        {
            admobAds.RequestBanner();
        }

        audioSource = GetComponent<AudioSource>();
        // Buttons are collected in hierarchy order; SetQuestion fills them in that order, while
        // answer checks use each button's name as the answer index.
        buttons = panelAnswers.GetComponentsInChildren<Button>();
        questionIndex = 0;
        missedQuestions = dataController.dataResults.MissedQuestions;
        SetQuestion();
    }

    public void CheckQuestion()
    {
        // The clicked answer comes from the EventSystem's current selection, and its GameObject
        // name must parse as an integer index into the question's Answers.
        GameObject btn = EventSystem.current.currentSelectedGameObject;

        if (btn != null)
        {
            if (missedQuestions[questionIndex].Answers[int.Parse(btn.name)].IsCorrect)
            {
                panelStatus.GetComponent<Animation>().Play("panelStatus");
                btn.GetComponentInChildren<Image>().color = new Color32(46, 204, 113, 255);
                audioSource.clip = Resources.Load("SFX/Correct", typeof(AudioClip)) as AudioClip;
                audioSource.Play();
                // After removal, the following question shifts down into questionIndex, so the index
                // steps back for NextQuestion to land on it.
                missedQuestions.RemoveAt(questionIndex);
                questionIndex--;
            }
            else
            {
                panelStatus.GetComponent<Animation>().Play("panelStatus");
                // A wrong answer leaves the question in the list, so it comes around again; the
                // correct choice turns green before the clicked one is painted red.
                RightQuestion();
                btn.GetComponentInChildren<Image>().color = new Color32(231, 76, 60, 255);
                audioSource.clip = Resources.Load("SFX/Incorrect", typeof(AudioClip)) as AudioClip;
                audioSource.Play();
            }
            btnQuit.gameObject.SetActive(false);
            btnNext.gameObject.SetActive(true);
            // Count is read after any removal, so it shows what remains; with 3 missed and a right
            // answer, it reads 2.
            btnNext.GetComponentInChildren<Text>().text = "You still got <size=42><color=#00395EFF>" + missedQuestions.Count + "</color></size> more questions left.";
            if (missedQuestions.Count == 0)
            {
                btnNext.GetComponentInChildren<Text>().text = "No more question! Nice job :)";
            }

            DisableButtons();
        }
        else
        {
            Debug.Log("currentSelectedGameObject is null");
        }
    }

    /// <summary>
    /// Needs a non-empty list and questionIndex in range; one answer is written per button, so each
    /// question needs at least as many answers as there are buttons.
    /// </summary>
    private void SetQuestion()
    {
        txtQuestion.GetComponentInChildren<Text>().text = (questionIndex + 1) + "/20";
        txtQuestion.text = missedQuestions[questionIndex].TxtQuestion;

        int i = 0;
        foreach (Button btn in buttons)
        {
            btn.GetComponentInChildren<Text>().text = missedQuestions[questionIndex].Answers[i].TxtAnswer;
            i++;
        }

        btnQuit.gameObject.SetActive(true);
    }

    public void NextQuestion()
    {
        // Example: with 3 questions, a right answer at index 2 leaves 2 questions and index 1; the
        // step gives 2, past the end, so it wraps to 0. A right answer at index 0 leaves -1, which
        // steps to 0.
        questionIndex++;

        if (missedQuestions.Count <= questionIndex)
        {
            questionIndex = 0;
        }

        btnNext.gameObject.SetActive(false);
        // Once the list is empty, the success sound plays and the scene fades home instead of
        // showing a question.
        if (missedQuestions.Count > 0)
        {
            audioSource.clip = Resources.Load("SFX/btnNext", typeof(AudioClip)) as AudioClip;
            audioSource.Play();
            SetButtonsToDefault();
            SetQuestion();
        }
        else if (missedQuestions.Count == 0)
        {
            audioSource.clip = Resources.Load("SFX/Success", typeof(AudioClip)) as AudioClip;
            audioSource.Play();
            sceneController.GoFade("HomeScene");
        }
    }

    /// <summary>
    /// Paints every button whose named answer is correct green, reading the question at the current
    /// questionIndex.
    /// </summary>
    public void RightQuestion()
    {
        foreach (Button btn in buttons)
        {
            if (missedQuestions[questionIndex].Answers[int.Parse(btn.name)].IsCorrect)
            {
                btn.GetComponentInChildren<Image>().color = new Color32(46, 204, 113, 255);
            }
        }
    }

    public void SetButtonsToDefault()
    {
        foreach (Button btn in buttons)
        {
            btn.GetComponentInChildren<Image>().color = new Color32(250, 250, 250, 255);
            btn.interactable = true;
            // Clearing the selection keeps a button chosen for the last question from being read
            // as a fresh click.
            EventSystem.current.SetSelectedGameObject(null);
        }
    }

    //Disable panelAnswers buttons
    public void DisableButtons()
    {
        buttons = panelAnswers.GetComponentsInChildren<Button>();

        foreach (Button btn in buttons)
        {
            btn.interactable = false;

        }
    }

    public void QuitTest()
    {
        // With ads active, an interstitial is shown or requested before the fade to the home
        // scene.
        if (!dataController.dataResults.RemoveAds)
        {
            admobAds.ShowInterstitial();
        }
        sceneController.GoFade("HomeScene");
    }
}
