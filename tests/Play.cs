using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the example's Menu scene afresh and plays it as a user would, through the example's commands.
public abstract class Play
{
    protected readonly StringWriter output = new StringWriter();

    protected Play()
    {
        Engine.Reset();
        Console.SetOut(output);
        Console.SetError(output);
        Scenes.Start();
    }

    protected static void Do(params string[] lines)
    {
        foreach (var line in lines)
            Host.Do(line);
    }

    protected static Menu Menu => UnityEngine.Object.FindObjectOfType<Menu>();

    protected static gameplay StartGame()
    {
        Do("Menu.PlayBtn");
        return UnityEngine.Object.FindObjectOfType<gameplay>();
    }

    protected static Transform Circle(gameplay game) => game.Circles[game.No].transform;

    protected static void WaitFor(Func<bool> condition)
    {
        for (int i = 0; !condition(); i++)
        {
            Assert.True(i < 1000, "waited too long");
            Engine.Step();
        }
    }

    // Taps when a fruit at the bottom of the circle is on the blade's path, then lets the blade come back.
    protected static void Hit(gameplay game, string then = "wait 0.6")
    {
        var circle = Circle(game);
        WaitFor(() => Enumerable.Range(0, circle.childCount).Select(circle.GetChild).Any(f => Math.Abs(f.position.x) < 0.1f && f.position.y < 2));
        Do("tap", then);
    }

    protected static void ClearCircle(gameplay game)
    {
        var circle = Circle(game);
        while (circle.childCount > 0)
            Hit(game);
        Do("wait 1.3");
    }
}
