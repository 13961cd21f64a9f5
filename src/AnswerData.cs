/*
 * Serializable pair of one answer's text and whether it is correct; Unity serializes the private
 * fields, the properties expose them, and Clone copies both into a new instance.
 */
using UnityEngine;

[System.Serializable]
public class AnswerData 
{
    [SerializeField]
    private string _txtAnswer;
    [SerializeField]
    private bool _isCorrect;

    public AnswerData(string txtAnswer, bool isCorrect)
    {
        _txtAnswer = txtAnswer;
        _isCorrect = isCorrect;
    }

    public string TxtAnswer
    {
        get
        {
            return this._txtAnswer;
        }
        set
        {
            this._txtAnswer = value;
        }
    }

    public bool IsCorrect
    {
        get
        {
            return this._isCorrect;
        }
        set
        {
            this._isCorrect = value;
        }
    }

    /// <summary>
    /// Equals and GetHashCode defer to the base, so two answers count as equal only when they are
    /// the same instance, even with identical text and flag.
    /// </summary>
    public override bool Equals(object obj)
    {
        return base.Equals(obj);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    public override string ToString()
    {
        return base.ToString() + ": " + _txtAnswer + _isCorrect.ToString();
    }

    public virtual AnswerData Clone()
    {
        return new AnswerData(_txtAnswer, _isCorrect);
    }
}
