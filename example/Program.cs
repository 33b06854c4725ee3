/*
 * Runs the game without a player. Start builds the sound manager before any scene, registers the
 * scene builders and queues scene 1, and its frame then builds the menu. Main reads one command
 * per line, echoes it and dispatches it. Click and Set find the first active component of the
 * named type through Find, turn the text arguments into typed values through Convert, invoke or
 * assign by reflection, then run one frame so the game reacts. The show commands only print,
 * through Show, ShowComponents and Describe.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The start: does the engine's part and no more, then reads commands from standard input:
/// click Type.method [arg], set Type.field value, key KeyCode, wait seconds, show, show Type.
/// </summary>
public static class Program
{
    // Creates the sound manager, registers the two scenes, loads the menu and runs a frame.
    public static void Start()
    {
        GameObject sound = new GameObject("SoundManager");
        // Kept inactive while its sources and clips are assigned, so the Awake that records the
        // instance and keeps the object across loads runs only when it is switched on below, with
        // every field in place.
        sound.SetActive(false);
        SoundManager_Script manager = sound.AddComponent<SoundManager_Script>();
        sound.AddComponent<AudioListener>();
        manager.musicSource = sound.AddComponent<AudioSource>();
        manager.effectsSource = sound.AddComponent<AudioSource>();
        manager.mmSound = Scenes.Asset<AudioClip>("menu music");
        manager.gpSound = Scenes.Asset<AudioClip>("gameplay music");
        manager.levelFail = Scenes.Asset<AudioClip>("level fail");
        manager.levelComplete = Scenes.Asset<AudioClip>("level complete");
        manager.buttonClick = Scenes.Asset<AudioClip>("button click");
        sound.SetActive(true);
        Scenes.Register();
        // Only queues the menu; the frame that follows clears the scene and calls the builder
        // registered for index 1.
        SceneManager.LoadScene(1);
        Engine.Frame();
    }

    static void Main()
    {
        Start();
        string line;
        // Runs until standard input ends, when ReadLine gives null.
        while ((line = Console.ReadLine()) != null)
        {
            // Empty entries are dropped, so repeated spaces make no empty words; blank lines and
            // lines starting with # are skipped without being echoed.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            switch (words[0])
            {
                // A case whose guard fails falls through to the later cases, so a set with two
                // words, an unknown key name or an unparsable wait all reach the default message.
                case "click" when words.Length >= 2:
                    Click(words);
                    break;
                case "set" when words.Length == 3:
                    Set(words);
                    break;
                case "key" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key):
                    Engine.PressKey(key);
                    Engine.Frame();
                    break;
                // The invariant culture keeps 0.5 meaning half a second under any locale; Run
                // makes it Math.Round(0.5 * 30) = 15 frames, and zero or negative seconds run
                // none.
                case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                    Engine.Run(seconds);
                    break;
                case "show" when words.Length == 1:
                    foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
                    {
                        Show(root.transform, "");
                    }
                    break;
                // Reached only when show has more words; just the second is used as the type name.
                case "show":
                    ShowComponents(words[1]);
                    break;
                default:
                    Console.WriteLine("cannot run: " + line);
                    break;
            }
        }
    }

    // Calls a public method on the active component of that type, as a button does, then runs a frame.
    static void Click(string[] words)
    {
        // The type name is the text before the last dot and the member name the text after it;
        // with no dot, or a dot first, target stays null and the error below is printed.
        int dot = words[1].LastIndexOf('.');
        Object target = dot > 0 ? Find(words[1].Substring(0, dot)).FirstOrDefault() : null;
        // Public methods, inherited ones included, match on name and on the number of words left;
        // among overloads with that count the first one reflection lists wins, and generic methods
        // are skipped because they cannot be invoked without type arguments.
        MethodInfo method = target == null ? null : target.GetType().GetMethods()
            .FirstOrDefault(m => m.Name == words[1].Substring(dot + 1) && m.GetParameters().Length == words.Length - 2 && !m.ContainsGenericParameters);
        if (method == null)
        {
            Console.WriteLine("cannot run: no active " + words[1] + " taking " + (words.Length - 2) + " argument(s)");
            return;
        }
        // With no argument words the result is an empty array, not null, so parameterless methods
        // pass; a parameter type ChangeType cannot make from a string, such as an enum, yields
        // null.
        object[] args = Convert(words.Skip(2), method.GetParameters().Select(p => p.ParameterType));
        if (args == null)
        {
            Console.WriteLine("cannot run: bad argument for " + words[1]);
            return;
        }
        // DoNotWrapExceptions lets an exception from the game method surface as itself rather than
        // inside a TargetInvocationException; nothing catches it, so it ends the program.
        method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        Engine.Frame();
    }

    // Sets a public field on the active component of that type, as the Inspector does, then runs a frame.
    static void Set(string[] words)
    {
        int dot = words[1].LastIndexOf('.');
        Object target = dot > 0 ? Find(words[1].Substring(0, dot)).FirstOrDefault() : null;
        FieldInfo field = target == null ? null : target.GetType().GetField(words[1].Substring(dot + 1));
        // Constants and readonly fields are refused; since the value comes from ChangeType on a
        // string, only string, numeric, bool and similar convertible fields can be set.
        object[] value = field == null || field.IsLiteral || field.IsInitOnly ? null : Convert(words.Skip(2), new[] { field.FieldType });
        if (value == null)
        {
            Console.WriteLine("cannot run: cannot set " + words[1] + " to " + words[2]);
            return;
        }
        field.SetValue(target, value[0]);
        Engine.Frame();
    }

    // The words as values of those types, or null when one cannot be converted.
    static object[] Convert(IEnumerable<string> words, IEnumerable<Type> types)
    {
        try
        {
            // A word that doesn't fit its type, such as 1.5 for an int or 300 for a byte, throws
            // FormatException or OverflowException and makes the whole result null.
            return words.Zip(types, (word, type) => System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture)).ToArray();
        }
        catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException)
        {
            return null;
        }
    }

    // Every active component of the type of that name.
    static Object[] Find(string typeName)
    {
        // The game's assembly is searched before the engine's; the first type whose simple name
        // matches and that derives from Component is taken, whatever its namespace.
        Type type = new[] { typeof(Menus_Script_Handler).Assembly, typeof(Engine).Assembly }
            .Select(a => a.GetTypes().FirstOrDefault(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t)))
            .FirstOrDefault(t => t != null);
        // An unknown name gives an empty array, not null, which callers treat as nothing active.
        return type == null ? new Object[0] : Object.FindObjectsOfType(type);
    }

    // The active objects, indented, with each Text's text, Slider's value, Image's sprite and fill.
    static void Show(Transform t, string indent)
    {
        // An inactive object hides its whole subtree, even children that are themselves active.
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        string line = indent + t.gameObject.name;
        Text text = t.GetComponent<Text>();
        Slider slider = t.GetComponent<Slider>();
        Image image = t.GetComponent<Image>();
        // Newlines are escaped so each object stays on one output line.
        if (text) line += " text=\"" + (text.text ?? "").Replace("\n", "\\n") + "\"";
        if (slider) line += " value=" + slider.value;
        if (image) line += " sprite=" + Describe(image.sprite) + " fill=" + image.fillAmount;
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
        {
            Show(t.GetChild(i), indent + "  ");
        }
    }

    // Each active component of that type: its object's name, position and rotation, then its public
    // fields and properties.
    static void ShowComponents(string typeName)
    {
        Object[] found = Find(typeName);
        if (found.Length == 0)
        {
            Console.WriteLine("cannot run: no active " + typeName);
            return;
        }
        foreach (Component target in found)
        {
            Console.WriteLine(target.gameObject.name + " position=" + target.transform.position + " rotation=" + target.transform.rotation);
            foreach (FieldInfo field in target.GetType().GetFields())
            {
                Console.WriteLine("  " + field.Name + " = " + Describe(field.GetValue(target)));
            }
            // Indexers are skipped because GetValue without index arguments cannot read them.
            foreach (PropertyInfo property in target.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0))
            {
                Console.WriteLine("  " + property.Name + " = " + Describe(property.GetValue(target)));
            }
        }
    }

    /// <summary>
    /// Material and GameObject must come before the general Object case, which uses Unity's null
    /// check so a destroyed object prints none. Arrays recurse per element: a Texture array of two
    /// gives [top 1, top 2].
    /// </summary>
    static string Describe(object value)
    {
        switch (value)
        {
            case Material material:
                return material.name + " (" + Describe(material.mainTexture) + ")";
            case GameObject go:
                return go.name + (go.activeSelf ? "" : " (inactive)");
            case Object o:
                return o ? o.name : "none";
            case string s:
                return "\"" + s + "\"";
            case Array array:
                return "[" + string.Join(", ", array.Cast<object>().Select(Describe)) + "]";
            default:
                return value == null ? "none" : value.ToString();
        }
    }
}
