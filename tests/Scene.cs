/*
 * Base for the scene tests. Its constructor runs again for every test, clearing PlayerPrefs,
 * setting timeScale back to 1 and installing the scene builder. Tests then load scenes and send
 * text commands through Host one at a time, in the order given. The helpers read objects,
 * components, text and the active scene.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads a scene as example/ builds it, on fresh prefs, and drives it with the start's own commands.
/// </summary>
public abstract class Scene
{
    protected Scene()
    {
        // PlayerPrefs, Time and Console are shared statics, which is why parallel runs are turned
        // off.
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Engine.builder = Scenes.Build;
    }

    protected static void Load(string name)
    {
        SceneManager.LoadScene(name);
        // A zero wait follows the load before any test checks the new scene.
        Run("wait 0");
    }

    protected static void Quest(int quest)
    {
        PlayerPrefs.SetInt("currentQuest", quest);
        Load("Gameplay");
    }

    /// <summary>What the commands print, line by line.</summary>
    protected static string[] Printed(params string[] lines)
    {
        StringWriter output = new StringWriter();
        TextWriter before = Console.Out;
        // Console output is swapped out and put back in finally, so a failing command cannot leave
        // it redirected.
        Console.SetOut(output);
        try {
            Run(lines);
        } finally {
            Console.SetOut(before);
        }
        // Empty lines are dropped and each line is trimmed, which also removes a carriage return
        // left by "\r\n" line endings.
        return output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Host.Do(line);
    }

    protected static GameObject Obj(string name) => Host.Find(name);
    protected static T Get<T>(string name) => Obj(name).GetComponent<T>();
    protected static string Text(string name) => Get<UnityEngine.UI.Text>(name).text;
    /// <summary>
    /// True when any object with this name in Engine.scene is active in the hierarchy; a hidden
    /// parent counts as not shown.
    /// </summary>
    protected static bool Shown(string name) => Engine.scene.Any(g => g.name == name && g.activeInHierarchy);
    protected static string SceneName => SceneManager.GetActiveScene().name;
}
