using System;
using System.IO;
using UnityEngine;
using Xunit;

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

    // Goes on with the live scene of the last run.
    public static string Then(params string[] commands)
    {
        return Capture(() => Program.Play(new StringReader(string.Join("\n", commands))));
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
