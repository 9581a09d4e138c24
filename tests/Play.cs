using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game keeps static state: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scene and input as the player would: each test on a fresh scene, with its own
/// PlayerPrefs file and Random.value fixed at 0.1, and nothing left behind.
/// </summary>
public abstract class Play : IDisposable
{
    private readonly StringWriter m_out = new StringWriter();
    private readonly TextWriter m_console = Console.Out;

    protected Play()
    {
        PlayerPrefs.m_file = Path.GetTempFileName();
        Console.SetOut(m_out);
        restart();
    }

    /// <summary>
    /// The program started anew: a new scene, and the game's statics as a new process has them.
    /// </summary>
    protected void restart()
    {
        Engine.reset();
        UnityEngine.Random.m_fixed = 0.1f;
        typeof(Util.Singleton<GameManager>).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        MainMenuView.m_isFirst = true;
        Example.build();
    }

    /// <summary>
    /// Plays the lines and gives what was printed since the last call.
    /// </summary>
    protected string play(params string[] lines)
    {
        foreach (string line in lines)
        {
            Example.play(line);
        }

        string printed = m_out.ToString();
        m_out.GetStringBuilder().Clear();
        return printed;
    }

    protected string show() => play("show");

    protected string shoot(int shots)
    {
        string[] touches = new string[shots];
        Array.Fill(touches, "touch 540 960");
        return play(touches);
    }

    /// <summary>
    /// All of the trap group lands on the platform; the group sees it at its next check.
    /// </summary>
    protected string clearRound() => play("fall trap1", "fall trap2", "fall bump", "fall strap1", "wait 0.6");

    protected static GameManager manager => Util.Singleton<GameManager>.Instance;
    protected static MainGameView game => Example.m_menu.m_MainGameView;
    protected static string prefs => File.ReadAllText(PlayerPrefs.m_file);
    protected static GameObject find(string name) => GameObject.Find(name);

    public void Dispose()
    {
        Console.SetOut(m_console);
        File.Delete(PlayerPrefs.m_file);
    }
}
