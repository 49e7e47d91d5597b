using System;
using System.IO;
using Xunit;

// The engine stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the example as a player would and returns what it prints.</summary>
static class Game
{
    /// <summary>A player who has named himself and unlocked level 1.</summary>
    public static readonly string[] Player = { "i version=103", "i lvl=1", "i sound=1", "s username=Ann", "s lvl1=00:0" };

    /// <summary>Starts the game over a prefs file of the given lines and types the commands.</summary>
    public static string Play(string commands, params string[] prefs)
    {
        string file = Path.GetTempFileName();
        File.WriteAllLines(file, prefs);
        var output = new StringWriter();
        Console.SetOut(output);
        Program.Run(new StringReader(commands), file);
        return "\n" + output;
    }

    /// <summary>Plays the commands with the machine's locale set to the given one.</summary>
    public static string PlayIn(string locale, string commands, params string[] prefs)
    {
        string before = Environment.GetEnvironmentVariable("LC_ALL");
        Environment.SetEnvironmentVariable("LC_ALL", locale);
        try { return Play(commands, prefs); }
        finally { Environment.SetEnvironmentVariable("LC_ALL", before); }
    }
}
