using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide scene, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean scene and clean PlayerPrefs with a fixed random seed, and reads
/// what the engine and the start print.
/// </summary>
public abstract class PlayTest : IDisposable {
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    protected ScenePlayer game;

    protected PlayTest() {
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
        Console.SetOut(output);
    }

    public void Dispose() => Console.SetOut(console);

    protected GameManager Manager => game.Get<GameManager>("gameManager");
    protected valueManager Values => game.Get<valueManager>("gameManager");
    protected bool Open(string name) => game.objects[name].activeInHierarchy;
    protected int Balls => game.objects["ballLightClones"].transform.childCount;

    /// <summary>What was printed since the last read.</summary>
    protected string Printed {
        get {
            string text = output.ToString();
            output.GetStringBuilder().Clear();
            return text;
        }
    }

    /// <summary>What the action prints.</summary>
    protected string Printing(Action action) {
        _ = Printed;
        action();
        return Printed;
    }

    protected string Play(params string[] commands) => Printing(() => {
        foreach (string command in commands) game.Run(command);
    });

    /// <summary>Runs frames until the condition holds, for at most the given seconds.</summary>
    protected void Until(Func<bool> condition, float seconds = 60) {
        for (int frame = 0; !condition(); frame++) {
            Assert.True(frame < seconds * 60, "timed out");
            EngineHost.Frame(ScenePlayer.FrameTime);
        }
    }

    /// <summary>Turns the turret off the straight line, so its balls bounce among the blocks.</summary>
    protected void Aim() => Play("touch 300 100", "wait 0.05", "release");

    protected void Lose() => Until(() => Open("failPanel"));

    protected static int Saved(string key) => PlayerPrefs.GetInt(key);
}
