/*
 * Turns typed lines into actions on the running engine. Start resets the engine with a prefs file,
 * registers the two scene builders and loads the menu. After that, each Run call splits the line
 * into a command word and an argument, acts on the scene's objects, and runs frames where the game
 * must react before the next command. Taps go through Guard, so a throwing handler is reported and
 * the session goes on. Frames stops early once a quit is requested, and Run returns that state to
 * end the input loop.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's side of the game: registers the scenes and turns typed commands into taps, key
/// presses, held axes and frames. Everything it prints goes through Engine.Log.
/// </summary>
public static class Host
{
    public static void Start(string prefsFile)
    {
        Engine.Reset(prefsFile);
        // The builders are stored under the names Load is called with; the game scene is
        // registered as Loading, not by its own name.
        Engine.Scenes["MainMenu"] = Scenes.Menu;
        Engine.Scenes["Loading"] = Scenes.Game;
        Engine.Load("MainMenu");
    }

    /// <summary>Runs one command; false once the game has quit.</summary>
    public static bool Run(string line)
    {
        // Split with a limit of 2 keeps everything after the first space together, so "slide Main
        // Slider 0.3" gives the word slide and the rest "Main Slider 0.3".
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        int last = rest.LastIndexOf(' ');
        // head is the rest up to its last space, and value is the word after it. "axis Horizontal
        // 0.5" gives last 10, head "Horizontal" and value 0.5. "tap Play" has no space, so head is
        // the whole rest and number is false.
        string head = last > 0 ? rest.Substring(0, last) : rest;
        float value = 0;
        // The invariant culture makes "0.5" parse the same on any machine locale. When parsing
        // fails, value stays 0.
        bool number = last > 0 && float.TryParse(rest.Substring(last + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        switch (words[0])
        {
            case "":
                break;
            case "quit":
                return false;
            case "tap":
                // The null-conditional chain gives null both when no object has that name and when
                // it has no Button, so both cases get the same message.
                Button button = Find(rest)?.GetComponent<Button>();
                if (button == null) Engine.Log("no button named " + rest);
                else if (!button.gameObject.activeInHierarchy || !button.interactable) Engine.Log(rest + " can't be tapped");
                else Guard(button.onClick.Invoke);
                // Two frames run after every tap attempt, failed or not.
                Frames(2);
                break;
            case "type":
                // The first word names the field and the remainder, spaces included, becomes its
                // text. With no remainder, the field is cleared.
                string[] field = rest.Split(' ', 2);
                Text text = Find(field[0])?.GetComponent<Text>();
                if (text == null) Engine.Log("no text field named " + field[0]);
                else text.text = field.Length > 1 ? field[1] : "";
                break;
            case "key":
                // This overload is case-sensitive, so the name must match a KeyCode member
                // exactly.
                if (!Enum.TryParse(rest, out KeyCode key)) Engine.Log("no key named " + rest);
                else
                {
                    Engine.Press(key);
                    Frames(2);
                }
                break;
            case "axis":
                // Unlike tap and key, this runs no frames.
                if (!number) Engine.Log("usage: axis NAME VALUE");
                else Engine.Hold(head, value);
                break;
            case "slide":
                // The slider is looked up only when the last word parsed. For "slide Volume", head
                // is "Volume" and the message names it.
                Slider slider = number ? Find(head)?.GetComponent<Slider>() : null;
                if (slider == null) Engine.Log("no slider named " + head);
                else slider.value = value;
                break;
            case "go":
                // QuestManager.ins is only set in the game scene, so in the menu this always
                // reports that nothing was found.
                GameObject target = QuestManager.ins ? Find(rest) : null;
                if (target == null) Engine.Log("no object named " + rest + " to walk onto");
                else
                {
                    QuestManager.ins.Player[QuestManager.ins.currentPlayer].transform.position = target.transform.position;
                    Frames(2);
                }
                break;
            case "wait":
                if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) Engine.Log("usage: wait SECONDS");
                else Frames((int)Math.Round(value / 0.02f));
                break;
            case "show":
                // Only root objects whose names contain Canvas are printed. ToList takes a
                // snapshot before printing starts.
                foreach (GameObject root in Engine.Objects.Where(g => g.transform.parent == null && g.name.Contains("Canvas")).ToList())
                {
                    Show(root, 0);
                }
                Engine.Log("camera: " + string.Join(", ", Engine.Objects.Where(g => g.activeInHierarchy && g.GetComponent<Camera>() != null
                    && g.GetComponent<Camera>().enabled).Select(g => g.name)));
                break;
            case "inspect":
                // OrderBy on the negated flag puts active objects first, since false sorts before
                // true.
                GameObject found = Engine.Objects.Where(g => g.name == rest).OrderBy(g => !g.activeInHierarchy).FirstOrDefault();
                if (found == null) Engine.Log("no object named " + rest);
                else Inspect(found);
                break;
            default:
                Engine.Log("unknown command: " + words[0]);
                break;
        }
        // The result is read after the command, so a tap that quits the game also ends the loop.
        return !Engine.QuitRequested;
    }

    static GameObject Find(string name) => name == "" ? null : GameObject.Find(name);

    static void Frames(int count)
    {
        for (int i = 0; i < count && !Engine.QuitRequested; i++)
        {
            Engine.Frame();
        }
    }

    static void Guard(Action tap)
    {
        try
        {
            tap();
        }
        catch (Exception e)
        {
            Engine.Report(e);
        }
    }

    static void Show(GameObject g, int depth)
    {
        // activeSelf is tested, so an inactive object hides its whole subtree.
        if (!g.activeSelf) return;
        string line = new string(' ', depth * 2) + g.name;
        // A legacy Text is preferred; TextMeshPro text is the fallback.
        string text = g.GetComponent<Text>()?.text ?? g.GetComponent<TextMeshProUGUI>()?.text;
        if (text != null) line += " \"" + text + "\"";
        Image image = g.GetComponent<Image>();
        Button button = g.GetComponent<Button>();
        if (image != null && !image.enabled) line += " (hidden)";
        if (image != null && image.sprite != null) line += " sprite=" + image.sprite.name;
        // Fill is printed for non-button images, and for any image filled below 1. A bar at 0.4
        // shows fill=0.4, while a full button background shows nothing.
        if (image != null && (button == null || image.fillAmount < 1)) line += " fill=" + Format(image.fillAmount);
        if (g.GetComponent<Slider>() != null) line += " value=" + Format(g.GetComponent<Slider>().value);
        if (button != null) line += button.interactable ? " [tap]" : " [locked]";
        Engine.Log(line);
        for (int i = 0; i < g.transform.childCount; i++)
        {
            Show(g.transform.GetChild(i).gameObject, depth + 1);
        }
    }

    static void Inspect(GameObject g)
    {
        Engine.Log($"{g.name}: active {g.activeSelf} (in hierarchy {g.activeInHierarchy}), position {g.transform.position}, " +
            $"rotation {g.transform.eulerAngles}, scale {g.transform.localScale}, tag {g.tag}");
        // Skip(1) drops the first component, the Transform, whose values the line above already
        // prints.
        foreach (Component c in g.GetComponents<Component>().Skip(1))
        {
            var values = new System.Collections.Generic.List<string>();
            // This walks from the concrete type up to, but not including, Component. DeclaredOnly
            // lists each member only at the type that declares it.
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (MemberInfo m in t.GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    // Indexed properties, methods and events yield null and are left out.
                    object v = m is FieldInfo f ? f.GetValue(c) : m is PropertyInfo p && p.GetIndexParameters().Length == 0 ? p.GetValue(c) : null;
                    if (v is string || v is bool || v is int || v is float || v is Enum || v is Vector3) values.Add(m.Name + "=" + Format(v));
                    else if (v is int[] a) values.Add(m.Name + "=[" + string.Join(",", a) + "]");
                    else if (v is IDictionary d) values.Add(m.Name + "={" + string.Join(",", d.Keys.Cast<object>().Select(k => k + ":" + d[k])) + "}");
                }
            }
            Engine.Log("  " + c.GetType().Name + " " + string.Join(" ", values));
        }
    }

    /// <summary>
    /// Floats keep at most three decimals, so 0.33333 prints 0.333 and 1 prints 1.
    /// </summary>
    static string Format(object v) => v is float f ? f.ToString("0.###", CultureInfo.InvariantCulture) : v.ToString();
}
