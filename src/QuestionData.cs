/*
 * Serializable question record: a question text and its answers, held in private serialized fields
 * behind read/write properties. Equals keeps reference equality. Clone copies the object and gives
 * the copy its own answers array, but the AnswerData elements are shared between the two.
 */
using UnityEngine;
using System.Linq;

[System.Serializable]
public class QuestionData
{
    [SerializeField]
    private string _txtQuestion;

    [SerializeField]
    private AnswerData[] _answers;

    public QuestionData(string txtQuestion, AnswerData[] answers)
    {
       this._txtQuestion = txtQuestion;
       this._answers = answers;
    }

    public string TxtQuestion
    {
        get { return _txtQuestion; }
        set { _txtQuestion = value; }
    }

    public AnswerData[] Answers
    {
        get { return _answers; }
        set { _answers = value; }
    }

    public override bool Equals(object obj)
    {
        return base.Equals (obj);
    }

    public override string ToString ()
    {
        return base.ToString () + "_txtQuestion: " + _txtQuestion + string.Join(",", _answers.Select(x => x.ToString()).ToArray());
    }

    public virtual QuestionData Clone()
    {
        QuestionData clone = (QuestionData)base.MemberwiseClone();
        clone._answers = (AnswerData[]) this._answers.Clone();

        return clone;
    }
}
