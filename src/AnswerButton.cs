/*
 * Binds one answer's text and correctness to a UI button through Setup; a click is passed to the
 * scene's GameController, which judges the currently selected button itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnswerButton : MonoBehaviour
{
    public Button currentButton;
    public Text answerText;
    public bool isCorrect;
    public AnswerData answerData;
    private GameController gameController;

    private void Start()
    {
        gameController = FindObjectOfType<GameController>();
    }
    public void Setup(AnswerData data)
    {
        answerData = data;
        answerText.text = answerData.TxtAnswer;
        isCorrect = answerData.IsCorrect;
    }

    public void HandleClick()
    {
        gameController.CheckQuestion();
    }
}
