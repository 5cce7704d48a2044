using System;
using System.Diagnostics;
using System.IO;

/// <summary>Runs the start command (example/) on typed input, with a fresh save folder unless one is given.</summary>
static class Start
{
    public static string Run(string input, string saves = null, string lang = null, string platform = null, params string[] args)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true
        };
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
        foreach (string a in args) info.ArgumentList.Add(a);
        info.Environment["UNITY_PERSISTENT_DATA_PATH"] = saves ?? NewSaves();
        info.Environment["LANG"] = lang ?? "C.UTF-8";
        info.Environment["UNITY_PLATFORM"] = platform ?? "";
        using Process p = Process.Start(info);
        p.StandardInput.Write(input);
        p.StandardInput.Close();
        var err = p.StandardError.ReadToEndAsync();
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        Xunit.Assert.Equal("", err.Result);
        return output;
    }

    public static string NewSaves()
    {
        return Directory.CreateTempSubdirectory("saves").FullName;
    }

    /// <summary>A save folder holding a player with these gems, ships owned, tutorial state, slots for this many levels
    /// (fewer for a save made before levels were added) and, if asked, all of them passed.</summary>
    public static string Saves(int gems, bool allShips = false, bool seenTutorial = false, bool allPassed = false, int levels = 6)
    {
        string dir = NewSaves();
        string owned = allShips ? "true,true,true" : "true,false,false";
        string[] slots = new string[levels];
        for (int i = 0; i < levels; i++) slots[i] = allPassed ? "{\"levelId\":" + i + ",\"pSystem\":" + i / 2 + "}" : "null";
        string passed = (allPassed ? "\"curLevel\":" + levels + "," : "") + "\"passedLevels\":[" + string.Join(",", slots) + "]";
        string player = "{\"name\":\"pilot\",\"gems\":" + gems + ",\"ownedShips\":[" + owned + "]," + passed + "}";
        string prefs = "{\"selectedShip\":0,\"hasSeenTutorial\":" + (seenTutorial ? "true" : "false") + ",\"musicOn\":true,\"soundOn\":true}";
        File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"),
            "{\"playerInfo\":" + System.Text.Json.JsonSerializer.Serialize(player) + ",\"playerPrefs\":" + System.Text.Json.JsonSerializer.Serialize(prefs) + "}");
        return dir;
    }

    /// <summary>The output of the last `show` in the output.</summary>
    public static string LastShow(string output)
    {
        return output.Substring(output.LastIndexOf("scene "));
    }

    /// <summary>From the start through the boot to the hangar, then the given commands.</summary>
    public static string Hangar(string commands, string saves = null, string lang = null, string platform = null)
    {
        return Run("wait 7\n" + commands, saves, lang, platform);
    }
}
