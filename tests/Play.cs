/*
 * A base class for the scene tests that captures every line the engine logs, starts the host in
 * its constructor and checks the captured lines when each test is disposed. Game seeds PlayerPrefs
 * and loads the "Loading" scene, and Run passes scripted commands such as "tap", "go", "key" and
 * "wait" to the host. Engine.Log, PlayerPrefs and the managers are static and shared between
 * tests, so the assembly attribute turns off parallel runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SIS;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the host as a user would, with fresh prefs; every test fails if a script error was printed.
/// </summary>
public abstract class Play : IDisposable
{
    /// <summary>
    /// Fills with every engine log line from the constructor onward, so tests can assert on
    /// messages the host prints.
    /// </summary>
    protected readonly List<string> printed = new List<string>();

    protected Play()
    {
        // Redirected before Host.Start so that errors printed during startup are also caught by
        // Dispose.
        Engine.Log = printed.Add;
        Host.Start(null);
    }

    public void Dispose()
    {
        Engine.Log = Console.WriteLine;
        // These two values outlive a test, so they are reset here to stop one test's purchase from
        // changing the next.
        QuestManager.IsFirstBuy = false;
        DBManager.SetPurchase("no_ads", 0);
        Assert.DoesNotContain(printed, line => line.Contains("Exception:") || line.StartsWith("Coroutine couldn't"));
    }

    protected void Run(params string[] commands)
    {
        foreach (string command in commands) Host.Run(command);
    }

    /// <summary>The game scene at that quest, after its first frame.</summary>
    protected void Game(int quest = 0, string prefs = null)
    {
        PlayerPrefs.SetInt("currentQuest", quest);
        // The prefs string is comma-separated "key=int" pairs: "WoodCount=2,NestProgress=2" sets
        // WoodCount to 2 and NestProgress to 2. An empty or null string sets nothing.
        foreach (string pair in (prefs ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
            PlayerPrefs.SetInt(pair.Split('=')[0], int.Parse(pair.Split('=')[1]));
        Engine.Load("Loading");
        // Waits one short frame so the tests start after the scene's first update.
        Run("wait 0.02");
    }

    protected static bool Shown(string name) => GameObject.Find(name) != null;
    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    protected static GamePlay Player => GamePlay.Ins;
    protected static QuestManager Quests => QuestManager.ins;
    protected static string Text(string name) => Get<UnityEngine.UI.Text>(name).text;
    protected int Printed(string start) => printed.Count(line => line.StartsWith(start));
}
