using System;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The engine is static: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Runs the game as the host does: scene "main" through MainScene, frames of 1/60 s, taps and touches.
static class Play
{
    static StringWriter output = new StringWriter();

    // What the game and the stand-ins printed since the last (re)start.
    public static string Said => output.ToString();

    // A first start from empty data: it resets the data and reloads the scene.
    public static void FirstStart()
    {
        EngineHost.Quit();
        ObscuredPrefs.DeleteAll();
        UnityEngine.Random.InitState(1);
        Load();
    }

    // After the first start, the given coins saved and the program started again.
    public static void Start(int coins = 0)
    {
        FirstStart();
        ObscuredPrefs.SetInt("GameCoin", coins);
        Restart();
    }

    // The program quits and starts again: saved data kept.
    public static void Restart()
    {
        EngineHost.Quit();
        Load();
    }

    static void Load()
    {
        output = new StringWriter();
        Console.SetOut(output);
        SceneManager.AddScene("main", MainScene.Build);
        SceneManager.LoadScene("main");
        Wait(2);
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            EngineHost.Step(1 / 60f);
        }
    }

    // Frames until the condition holds; false when it never did.
    public static bool WaitUntil(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 60; i++)
        {
            if (done())
            {
                return true;
            }
            EngineHost.Step(1 / 60f);
        }
        return done();
    }

    // A finger on the button: false when it is not interactable.
    public static bool Tap(string name)
    {
        Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name);
        if (button == null)
        {
            throw new InvalidOperationException("no button " + name + " on the screen");
        }
        if (!button.interactable)
        {
            return false;
        }
        button.onClick.Invoke();
        return true;
    }

    public static void Touch(Vector2 world)
    {
        EngineHost.Touch(Camera.main.WorldToScreenPoint(world));
    }

    public static void Release()
    {
        EngineHost.Release();
    }

    // A touch on the game area from the title.
    public static void StartRun()
    {
        Touch(Vector2.zero);
        Wait(0.1f);
        Release();
    }

    // The chick is led onto the nearest box.
    public static void Die()
    {
        Assert(WaitUntil(() => EnemySpawnManager.Instance.enemyBoxList.Count > 0, 5), "no box came");
        WaitUntil(() =>
        {
            EnemyBoxMove box = EnemySpawnManager.Instance.enemyBoxList
                .OrderBy(b => Vector2.Distance(b.transform.position, PlayerMove.Instance.trPlayer.position)).First();
            Touch(box.transform.position);
            return !PlayerMove.Instance.playerLive;
        }, 30);
        Release();
        Assert(!PlayerMove.Instance.playerLive, "the chick did not die");
    }

    public static string Text(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<Text>().First(t => t.name == name).text;
    }

    public static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    public static int Count(string line)
    {
        return Said.Split('\n').Count(l => l.TrimEnd('\r') == line);
    }

    static void Assert(bool condition, string message)
    {
        if (!condition)
        {
            throw new InvalidOperationException(message);
        }
    }
}
