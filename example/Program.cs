using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: starts at MainMenu and runs one command a line from standard input, as a
/// player's taps and the engine's messages would, until the input ends or the game quits.
/// </summary>
public static class Host
{
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    public static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Start();
        string line;
        while (!quit && (line = Console.ReadLine()) != null) {
            try {
                Do(line);
            } catch (Exception e) {
                Console.WriteLine("Error: " + (e.InnerException ?? e).Message);
            }
        }
    }

    public static void Start()
    {
        Engine.builder = Scenes.Build;
        SceneManager.LoadScene("MainMenu");
        Frames();
    }

    /// <summary>`Name.Method arg...`, `Name.member = value`, `key KEY`, `wait SECONDS` or `show`.</summary>
    public static void Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        if (words[0] == "show") {
            Show();
            return;
        }
        if (words[0] == "wait")
            Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
        else if (words[0] == "key")
            ControlFreak2.CF2Input.Tap(Enum.Parse<KeyCode>(words[1]));
        else {
            int dot = words[0].IndexOf('.');
            GameObject g = Find(words[0].Substring(0, dot));
            string member = words[0].Substring(dot + 1);
            object[] targets = g.GetComponents<Component>().Prepend<object>(g).ToArray();
            if (words.Length > 2 && words[1] == "=")
                Set(targets, member, string.Join(" ", words.Skip(2)));
            else {
                string[] args = words.Skip(1).ToArray();
                (object target, MethodInfo m) = targets.Select(t => (t, Method(t, member, args.Length))).FirstOrDefault(p => p.Item2 != null);
                if (m == null)
                    throw new ArgumentException("no method " + member + " with " + args.Length + " arguments");
                m.Invoke(target, m.GetParameters().Select((p, i) => Value(args[i], p.ParameterType)).ToArray());
            }
        }
        Frames();
    }

    /// <summary>An object of the active scene by name, an active one first.</summary>
    public static GameObject Find(string name) =>
        Engine.scene.OrderBy(g => !g.activeInHierarchy).FirstOrDefault(g => g.name == name)
            ?? throw new ArgumentException("no object " + name);

    // Two frames: the scene a command loads is built at the end of the first, and started in the second.
    static void Frames()
    {
        Engine.Frame();
        Engine.Frame();
    }

    static MethodInfo Method(object target, string name, int count) =>
        target.GetType().GetMethods(Members).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == count);

    static void Set(object[] targets, string name, string value)
    {
        foreach (object t in targets) {
            if (t.GetType().GetField(name, Members) is FieldInfo f) {
                f.SetValue(t, Value(value, f.FieldType));
                return;
            }
            if (t.GetType().GetProperty(name, Members) is PropertyInfo p && p.CanWrite) {
                p.SetValue(t, Value(value, p.PropertyType));
                return;
            }
        }
        throw new ArgumentException("no member " + name);
    }

    // A name of an object passes that object, or its component of the wanted type.
    static object Value(string text, Type type)
    {
        if (type == typeof(GameObject))
            return Find(text);
        if (typeof(Component).IsAssignableFrom(type))
            return Find(text).GetComponents<Component>().First(type.IsInstanceOfType);
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>Each active object of the scene, with its text, button state, picture or motion.</summary>
    static void Show()
    {
        Console.WriteLine("Scene " + SceneManager.GetActiveScene().name + ", time scale " + Time.timeScale);
        foreach (GameObject g in Engine.scene.Where(g => !g.transform.parent))
            Show(g.transform, "");
    }

    static void Show(Transform t, string indent)
    {
        if (!t.gameObject.activeSelf)
            return;
        string line = indent + t.name;
        foreach (Component c in t.gameObject.GetComponents<Component>())
            line += c switch {
                Text text => " \"" + text.text + "\"",
                Button button => button.interactable ? " [button]" : " [button, locked]",
                Image image => image.sprite ? " <" + image.sprite.name + ">" : " [" + Math.Round(image.fillAmount * 100) + "%]",
                Renderer r => " <" + (r.material.mainTexture ? r.material.mainTexture.name : r.material.name) + ">",
                Rigidbody body when body.velocity.magnitude > 0 => " moving " + body.velocity,
                _ => ""
            };
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
            Show(t.GetChild(i), indent + "  ");
    }
}
