using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the example host in-process on a save folder and returns what it printed.
public static class Host
{
    public static string NewSave()
    {
        return Directory.CreateTempSubdirectory("game").FullName;
    }

    static string Capture(Action run)
    {
        StringWriter output = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(output);
        try
        {
            run();
        }
        finally
        {
            Console.SetOut(old);
        }
        string text = output.ToString();
        Assert.DoesNotContain("Exception", text);
        Assert.DoesNotContain("error:", text);
        return text;
    }

    public static string Run(string save, params string[] commands)
    {
        return Capture(() => Program.Run(new StringReader(string.Join("\n", commands)), save));
    }

    // Runs the host started with --scene scene.
    public static string Start(string scene, string save, params string[] commands)
    {
        return Capture(() => Program.Run(new StringReader(string.Join("\n", commands)), save, scene));
    }

    // Goes on with the live scene of the last run.
    public static string Then(params string[] commands)
    {
        return Capture(() => Program.Play(new StringReader(string.Join("\n", commands))));
    }

    // Runs tenths of a second until the condition holds, for at most the given seconds.
    public static bool Within(float seconds, Func<bool> condition)
    {
        for (float t = 0f; t < seconds && !condition(); t += 0.1f) Then("wait 0.1");
        return condition();
    }

    // A profile past the menu guide, with the given gold and fight money.
    public static string Profile(int gold, int fightMoney)
    {
        string save = NewSave();
        Run(save);
        PlayerState.playerState.GoldNum = gold;
        PlayerState.playerState.FightMoneyNum = fightMoney;
        PlayerState.playerState.FreshGuidId = 4;
        PlayerState.playerState.MedicineNum = 0;
        PlayerState.playerState.RocketNum = 0;
        PlayerState.playerState.CurDataSave();
        return save;
    }
}
