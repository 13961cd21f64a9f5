using System;
using System.IO;
using System.Linq;
using Xunit;

// The engine stand-in keeps its state in statics: one game at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh game started through the host, played with the host's typed commands.
/// </summary>
public class Player
{
    private readonly StringWriter log = new StringWriter();
    public readonly Game Game;
    public string Screen;

    public Player(Action<Game> before = null)
    {
        Console.SetOut(log);
        Game = new Game(Path.Combine(AppContext.BaseDirectory, "Assets"));
        before?.Invoke(Game);
        Screen = Game.Boot();
    }

    public string Log
    {
        get { return log.ToString(); }
    }

    /// <summary>Runs the commands and keeps the last screen. No script may throw on the way.</summary>
    public string Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Screen = Game.Command(command);
        }
        Assert.DoesNotContain("Exception:", Log);
        return Screen;
    }

    /// <summary>Taps the right answer, or a wrong one, to the question on the screen.</summary>
    public string Answer(bool right)
    {
        QuestionData question = Game.Data.questionData.First(q => Screen.Contains("txtQuestion: " + q.TxtQuestion + "\n"));
        return Do("tap panelAnswers/" + Array.FindIndex(question.Answers, answer => answer.IsCorrect == right));
    }
}
