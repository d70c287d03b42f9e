// The host's part: starts the engine stand-in on the game's scenes, takes the player's commands and
// prints what the screen shows.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Shell
{
    /// <summary>
    /// Run accepts only these verbs; a missing or unparsable argument falls through to default and
    /// prints this line again.
    /// </summary>
    public const string help = "commands: wait S | swipe DX | press NAME [N] | ads fill|none|skip | quit";

    /// <summary>Loads "Loader" and runs frames until it has opened "Main", printing its label as it climbs.</summary>
    public static void Start(string dataPath)
    {
        // The data path is set and created before Content.Register and the first scene load.
        Application.persistentDataPath = dataPath;
        Directory.CreateDirectory(dataPath);
        // A 1080 × 1920 portrait display; Swipe starts from its centre, (540, 960).
        Display.main.systemWidth = 1080;
        Display.main.systemHeight = 1920;
        Content.Register();
        Host.LoadScene("Loader");
        string shown = null;
        // Gives up after 100 frames even if GameManager.instance never appears, and prints each
        // new Label text once.
        for (int i = 0; i < 100 && GameManager.instance == null; i++)
        {
            Host.Frame();
            string text = Find<TextMeshProUGUI>("Label")?.text;
            if (text != null && text != shown) Console.WriteLine("Loading " + (shown = text));
        }
        Host.Run(0.1f);
    }

    /// <summary>Runs one command; false when it ends the run.</summary>
    public static bool Run(string line)
    {
        // A blank line gives no words, so FirstOrDefault is null and nothing runs.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null: break;
            case "quit": return false;
            case "wait" when words.Length > 1 && float.TryParse(words[1], CultureInfo.InvariantCulture, out float seconds): Host.Run(seconds); break;
            case "swipe" when words.Length > 1 && float.TryParse(words[1], CultureInfo.InvariantCulture, out float dx): Swipe(dx); break;
            // N defaults to 1; N of 0 or less makes Skip drop nothing, so the first match is
            // pressed.
            case "press" when words.Length > 1 && int.TryParse(words.Length > 2 ? words[2] : "1", out int n): Press(words[1], n); break;
            // The ToString check rejects numbers such as 1, which Enum.TryParse would accept, so
            // only fill, none and skip, in any case, set the fill.
            case "ads" when words.Length > 1 && Enum.TryParse(words[1], true, out AdFill fill) && fill.ToString().Equals(words[1], StringComparison.OrdinalIgnoreCase): MoPubManager.fill = fill; break;
            default: Console.WriteLine(help); break;
        }
        return true;
    }

    /// <summary>Presses the mouse at mid-screen, moves it dx pixels over four frames and releases it.</summary>
    static void Swipe(float dx)
    {
        Input.mousePosition = new Vector3(Display.main.systemWidth / 2f, Display.main.systemHeight / 2f, 0);
        Input.mouseDown = true;
        Host.Frame();
        for (int i = 0; i < 4; i++)
        {
            // Each frame moves a quarter of dx: swipe 200 goes 50 pixels a frame, from x 540 to
            // 740.
            Input.mousePosition += new Vector3(dx / 4, 0, 0);
            Host.Frame();
        }
        Input.mouseDown = false;
        Host.Frame();
    }

    static void Press(string name, int n)
    {
        // Picks the Nth active object of that name that has a Button, in parent-first order,
        // counting across every screen.
        Button button = Objects().Where(g => g.name == name).Select(g => g.GetComponent<Button>()).Where(b => b != null).Skip(n - 1).FirstOrDefault();
        if (button == null) Console.WriteLine("no active button " + name + (n > 1 ? " " + n : ""));
        else button.onClick.Invoke();
        // A frame runs even when no button was found.
        Host.Frame();
    }

    /// <summary>Active objects of the scene, parents first.</summary>
    public static GameObject[] Objects()
    {
        // activeSelf is tested on each node, so an inactive object hides its whole subtree.
        GameObject[] Walk(GameObject g) => g.activeSelf
            ? new[] { g }.Concat(g.transform.Cast<Transform>().SelectMany(c => Walk(c.gameObject))).ToArray()
            : new GameObject[0];
        return Host.Roots().SelectMany(Walk).ToArray();
    }

    public static T Find<T>(string name) where T : Component =>
        Objects().Where(g => g.name == name).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

    /// <summary>The UI and banner trees, the labels in the world and the picker's position.</summary>
    public static string Screen()
    {
        var text = new StringBuilder();
        void Tree(GameObject g, int depth)
        {
            if (!g.activeSelf) return;
            text.Append(new string(' ', depth * 2)).Append(g.name);
            if (g.GetComponent<Image>()?.sprite is Sprite sprite) text.Append(" (").Append(sprite.name).Append(')');
            if (g.GetComponent<TMP_Text>() is TMP_Text label) text.Append(" \"").Append(label.text.Replace("\n", " ")).Append('"');
            // With no Image the lifted comparison with null is false, so plain [button] prints;
            // dim means alpha under 0.75.
            if (g.GetComponent<Button>() != null) text.Append(g.GetComponent<Image>()?.color.a < 0.75f ? " [button] [dim]" : " [button]");
            text.AppendLine();
            foreach (Transform child in g.transform) Tree(child.gameObject, depth + 1);
        }
        foreach (GameObject root in Host.Roots().Where(r => r.name == "UI" || r.name == "Banner")) Tree(root, 0);
        // World labels print with their parent's name and z to one decimal, such as Door at 55.0:
        // and then the text.
        foreach (TextMeshPro label in Objects().Select(g => g.GetComponent<TextMeshPro>()).Where(l => l != null))
            text.AppendLine(label.transform.parent.name + " at " + label.transform.position.z.ToString("F1", CultureInfo.InvariantCulture) + ": " + label.text);
        if (Find<Picker>("Picker") is Picker picker) text.AppendLine("Picker " + picker.transform.position);
        return text.ToString();
    }
}
