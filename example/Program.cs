/*
 * Runs the game as a text console: once the Menu scene has its first frames, each line read from
 * standard input goes to Host.Do and the object tree is printed again, until input ends or
 * Application.Quit sets Engine.quit. Host.Do turns a line into engine frames, with or without a
 * press, or into a call on the first active component of a named type. Host.Screen walks every
 * root and writes each active object indented by depth.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// Plays the host's part: loads the Menu scene, turns each typed line into taps, waits or button clicks, prints the screen.
Scenes.Start();
Console.Write(Host.Screen());
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    try
    {
        Host.Do(line);
    }
    catch (Exception e)
    {
        // MethodInfo.Invoke wraps what a clicked method throws in a TargetInvocationException, so
        // the inner message is shown; the loop then goes on with the next line.
        Console.WriteLine("error: " + (e.InnerException ?? e).Message);
    }
    if (!Engine.quit)
        Console.Write(Host.Screen());
}

public static class Host
{
    // "tap", "wait S", or "Type.Method [n]" as a button's OnClick would call it; a scene that loads gets its first frame too.
    public static void Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int loads = Engine.loads;
        if (words.Length == 0)
            return;
        if (words[0] == "tap")
            Engine.Step(true);
        else if (words[0] == "wait" && words.Length == 2)
            Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
        else
            Click(words);
        // A scene requested during those frames is built at a frame's end, which raises
        // Engine.loads; the extra step runs Start on its scripts before the screen is printed.
        if (Engine.loads != loads)
            Engine.Step();
    }

    static void Click(string[] words)
    {
        var name = words[0].Split('.');
        // Only a dotted pair resolves a type, from the game's own assembly, so "wait" with no
        // number ends here as an unknown command.
        var type = name.Length == 2 ? typeof(Menu).Assembly.GetType(name[0]) : null;
        var method = type?.GetMethod(name[1]);
        if (method == null)
            throw new ArgumentException("unknown command: " + string.Join(' ', words));
        var target = UnityEngine.Object.FindObjectOfType(type) ?? throw new ArgumentException("no " + name[0] + " in this scene");
        // Every word after the name becomes an int argument, so "Type.Method 2" passes 2; a word
        // that is not an integer throws FormatException.
        method.Invoke(target, words.Skip(1).Select(w => (object)int.Parse(w)).ToArray());
        Engine.Step();
    }

    public static string Screen()
    {
        var screen = new StringBuilder("== " + Engine.scene + " ==\n");
        foreach (var g in Engine.roots)
            Show(g.transform, "", screen);
        return screen.ToString();
    }

    static void Show(Transform t, string indent, StringBuilder screen)
    {
        var g = t.gameObject;
        // An inactive object hides its whole subtree, as activeInHierarchy does.
        if (!g.activeSelf)
            return;
        screen.Append(indent + g.name);
        if (g.GetComponent<Text>() is Text text)
            screen.Append(" \"" + text.text + "\"");
        if (g.GetComponent<Image>() is Image image)
            screen.Append(" fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
        if (g.GetComponent<Collider2D>() != null)
            screen.Append(" at " + t.position);
        screen.AppendLine();
        for (int i = 0; i < t.childCount; i++)
            Show(t.GetChild(i), indent + "  ", screen);
    }
}
