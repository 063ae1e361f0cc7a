// The host: does what Unity's player does for this game. It loads a scene (Menu unless one is named), runs the
// frames, and takes the player's input as typed commands, one a line (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityStandardAssets.CrossPlatformInput;
using TMPro;

public static class Program
{
    public static int Main(string[] args)
    {
        // With no argument the Menu scene is loaded; any other first argument must be a name that
        // Scenes.Register gave the engine, or Start refuses it.
        string scene = args.Length > 0 ? args[0] : "Menu";
        var host = new Host(Console.Out);
        // An unknown scene ends the program at once with exit code 1, before any input is read.
        if (!host.Start(scene)) return 1;
        string line;
        // The loop ends at end of input, when Execute returns false, or when the game has set
        // Engine.quitRequested, which is checked before each line is read.
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            if (!host.Execute(line)) break;
        }
        return 0;
    }
}

/// <summary>Carries out the typed commands on the running scene.</summary>
public class Host
{
    readonly TextWriter output;

    public Host(TextWriter output)
    {
        this.output = output;
        // Scenes must be registered before Start is called, because Start looks the name up among
        // the engine's registered scenes.
        Scenes.Register();
    }

    public bool Start(string scene)
    {
        if (!Engine.HasScene(scene))
        {
            output.WriteLine("unknown scene " + scene + " (Menu, Teste, Farm, Joystick)");
            return false;
        }
        Engine.LoadScene(scene);
        return true;
    }

    /// <summary>Runs one command; false once the program should end.</summary>
    public bool Execute(string line)
    {
        // Everything after a '#' is dropped, and runs of spaces count as one. So "click  Jogar #
        // start" becomes the words click and Jogar, and a blank or comment-only line does nothing.
        string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        // A missing argument, a malformed number or a failed lookup throws inside this block. The
        // catch below prints it as one error line, so a bad command never ends the session.
        try
        {
            switch (words[0])
            {
                case "quit": return false;
                case "wait": Engine.RunSeconds(Number(words[1])); break;
                case "call": Call(words[1], words.Skip(2).ToArray()); break;
                case "click": Click(Rest(words)); break;
                case "press": Press(Rest(words), true); break;
                case "release": Press(Rest(words), false); break;
                // The axis name is every word between the command and the last word, and the last
                // word is the value. "axis Mouse X 0.5" sets axis "Mouse X" to 0.5.
                case "axis": CrossPlatformInputManager.SetAxis(string.Join(" ", words.Skip(1).Take(words.Length - 2)), Number(words[words.Length - 1])); break;
                case "mouse": Mouse(words); break;
                // The word must name a ShowResult member exactly as the enum spells it, or
                // Enum.Parse throws.
                case "ad": Advertisement.viewerResult = Enum.Parse<ShowResult>(words[1]); break;
                case "get": output.WriteLine(words[1] + " = " + Show(Get(words[1]))); break;
                case "ui": Ui(); break;
                default: output.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e)
        {
            // MethodInfo.Invoke wraps an exception thrown inside the called method in a
            // TargetInvocationException. Unwrapping it prints the game's own message instead of
            // the wrapper's.
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            output.WriteLine("error: " + e.Message);
        }
        // A command that leads the game to set Engine.quitRequested ends the session here, just as
        // the quit command does.
        return !Engine.quitRequested;
    }

    static string Rest(string[] words) { return string.Join(" ", words.Skip(1)); }

    /// <summary>
    /// Invariant culture: the decimal separator is always '.', whatever the machine's locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static Type FindType(string name)
    {
        // Searches every loaded assembly for the first type with this short name that derives from
        // UnityEngine.Object. Namespaces are ignored, so Inv.Inventory is found as "Inventory",
        // and plain classes never match.
        return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
            .FirstOrDefault(t => t.Name == name && typeof(UnityEngine.Object).IsAssignableFrom(t))
            ?? throw new ArgumentException("no type " + name);
    }

    static UnityEngine.Object FirstOf(Type type)
    {
        // Only the first match is used, so with several active instances a command acts on
        // whichever one the engine returns first.
        return UnityEngine.Object.FindObjectOfType(type) ?? throw new ArgumentException("no active " + type.Name);
    }

    void Call(string target, string[] args)
    {
        // The target splits at its first dot: "MenuUi.Jogar" gives type MenuUi and method Jogar.
        // Only public instance methods count, chosen by name and argument count, so overloads with
        // the same count are not told apart.
        int dot = target.IndexOf('.');
        Type type = FindType(target.Substring(0, dot));
        string methodName = target.Substring(dot + 1);
        MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length)
            ?? throw new ArgumentException("no method " + target + " with " + args.Length + " arguments");
        // Each typed word is converted to the parameter at the same position. "call Type.M 3 true"
        // passes 3 to the first parameter and true to the second.
        object[] values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
        method.Invoke(FirstOf(type), values);
    }

    static object Convert(string s, Type type)
    {
        // Numbers use the invariant culture. Any type other than these four is read as an "x,y"
        // pair: "100,200" gives Vector2(100, 200), passed as is or as the position of a new
        // PointerEventData on the current EventSystem.
        if (type == typeof(int)) return int.Parse(s, CultureInfo.InvariantCulture);
        if (type == typeof(float)) return Number(s);
        if (type == typeof(bool)) return bool.Parse(s);
        if (type == typeof(string)) return s;
        string[] xy = s.Split(',');
        var v = new Vector2(Number(xy[0]), Number(xy[1]));
        if (type == typeof(Vector2)) return v;
        if (type == typeof(PointerEventData)) return new PointerEventData(EventSystem.current) { position = v };
        throw new ArgumentException("cannot pass " + type.Name);
    }

    static string Path(GameObject go)
    {
        string path = go.name;
        // Walks up to the root, prefixing each parent's name. A button under Canvas/window gives
        // "Canvas/window/BackToMenu".
        for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        return path;
    }

    void Click(string name)
    {
        // A name matches an object's own name or any tail of its path after a '/', so
        // "window/BackToMenu" picks one of the two BackToMenu buttons. The first match in
        // Engine.Objects order wins, and inactive objects are never chosen.
        GameObject go = Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.GetComponent<Button>() != null
            && (o.name == name || Path(o).EndsWith("/" + name)));
        if (go == null) throw new ArgumentException("no active button " + name);
        Button button = go.GetComponent<Button>();
        // A disabled or non-interactable button is reported and its listeners are not invoked.
        if (!button.interactable || !button.enabled) { output.WriteLine(name + " is not interactable"); return; }
        button.onClick.Invoke();
        // One frame runs after the listeners, so the click's effects are in place before the next
        // command.
        Engine.Frame();
    }

    static void Press(string name, bool down)
    {
        // A name that parses as a KeyCode, such as Space or Mouse0, sets that key's state; any
        // other name is a CrossPlatformInput virtual button. Enum.TryParse also accepts numbers,
        // so "32" is taken as the KeyCode with that value.
        if (Enum.TryParse(name, out KeyCode key)) Input.SetKey(key, down);
        else if (down) CrossPlatformInputManager.SetButtonDown(name);
        else CrossPlatformInputManager.SetButtonUp(name);
    }

    static void Mouse(string[] words)
    {
        // Form: mouse x y [down|up] [ui]. The cursor always moves, and a third word other than ui
        // presses Mouse0 if it is "down" and releases it otherwise. "mouse 960 540 down ui"
        // presses over the UI, while "mouse 10 20" only moves and clears pointerOverUI.
        Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
        if (words.Length > 3 && words[3] != "ui") Input.SetKey(KeyCode.Mouse0, words[3] == "down");
        EventSystem.current.pointerOverUI = words[words.Length - 1] == "ui";
    }

    /// <summary>Type.member[.member]: a static member, or one of the first active object of Type.</summary>
    static object Get(string path)
    {
        string[] parts = path.Split('.');
        Type type = FindType(parts[0]);
        const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic;
        object value = null;
        // Whether the first member is static decides the starting point. A static field or
        // property, public or not, is read from the type itself; otherwise the walk starts from
        // the first active object. "Inventory.instance.armas" reads the static instance, then its
        // armas list.
        bool isStatic = type.GetField(parts[1], any | BindingFlags.Static) != null || type.GetProperty(parts[1], any | BindingFlags.Static) != null;
        if (!isStatic) value = FirstOf(type);
        foreach (string part in parts.Skip(1))
        {
            // Each later member is looked up on the runtime type of the current value, so members
            // declared on a subclass are found too.
            Type t = value?.GetType() ?? type;
            // Static lookup applies only while there is no value yet, which is only the first step
            // of a static path.
            BindingFlags flags = any | (value == null ? BindingFlags.Static : BindingFlags.Instance);
            FieldInfo f = t.GetField(part, flags);
            PropertyInfo p = f == null ? t.GetProperty(part, flags) : null;
            if (f == null && p == null) throw new ArgumentException("no member " + part + " on " + t.Name);
            value = f != null ? f.GetValue(value) : p.GetValue(value);
            // A null stops the walk and is returned as null, even if more members were named.
            if (value == null) break;
        }
        return value;
    }

    static string Show(object value)
    {
        // The second test uses Unity's overloaded ==, so a destroyed object also prints as null.
        if (value == null || (value is UnityEngine.Object o && o == null)) return "null";
        // Up to three decimals, with trailing zeros dropped: 0.5 prints 0.5, 2f prints 2, and
        // 1.23456 prints 1.235.
        if (value is float f) return f.ToString("0.###", CultureInfo.InvariantCulture);
        // Collections print as [a, b], with each element formatted by this same method. Strings
        // and Transforms are enumerable but are printed whole through ToString.
        if (value is System.Collections.IEnumerable list && !(value is string) && !(value is Transform))
        {
            return "[" + string.Join(", ", list.Cast<object>().Select(Show)) + "]";
        }
        return value.ToString();
    }

    /// <summary>Prints what the screen shows: active texts, image fills and buttons, the banner and the cursor.</summary>
    void Ui()
    {
        // Prints one line per matching component, prefixed with the object's path. Texts appear
        // only when non-empty and images only when their fill is below 1, so full images stay
        // silent. Every Button is listed, with "(disabled)" when it is not interactable.
        foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                string line = null;
                if (c is TMP_Text tmp && tmp.enabled && tmp.text != "") line = "\"" + tmp.text + "\"";
                else if (c is Text text && text.enabled && text.text != "") line = "\"" + text.text + "\"";
                else if (c is Image image && image.enabled && image.fillAmount < 1) line = "fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
                else if (c is Button button) line = "[button]" + (button.interactable ? "" : " (disabled)");
                if (line != null) output.WriteLine(Path(go) + ": " + line);
            }
        }
        if (Advertisement.Banner.isShowing) output.WriteLine("(banner ad showing)");
        // A null Cursor.current is shown as the system cursor.
        output.WriteLine("(cursor: " + (Cursor.current == null ? "system" : Cursor.current.name) + ")");
    }
}
